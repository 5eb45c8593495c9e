/*
 * Stores per-type model tables in one JSON file under persistentDataPath. Each entry is keyed by a
 * type name and holds that model's own JSON text as a string. Loading rereads the whole file, and
 * saving rewrites it from the in-memory table.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

public class OGDataStoreMgr : Singleton<OGDataStoreMgr> {

	string m_json_ds_name;
	string m_json_ds_path;
	Hashtable m_json_ds;

	public OGDataStoreMgr() {
		m_json_ds_name = "OGDataStore";
		m_json_ds_path = UnityEngine.Application.persistentDataPath + "/" + m_json_ds_name + ".json";
		m_json_ds = new Hashtable ();
	}

	public Hashtable jsonTable {
		get { return m_json_ds; }
	}
		
	/// <summary>
	/// The file is reread on every call; when it is missing, the in-memory table is kept as is.
	/// </summary>
	public Hashtable loadDSModelFromDisk<T>() where T : class, new() {
		loadFromDisk ();
		// The decoded file may not be an object, in which case the cast gives null and an empty
		// table takes its place.
		if (m_json_ds == null)
			m_json_ds = new Hashtable ();
		
		Hashtable dict = null;
		string key = typeof(T).Name;
		if (m_json_ds.ContainsKey (key)) {
			try {
				dict = OGJsonHelper.jsonDecode (m_json_ds [key].ToString ()) as Hashtable;
			} catch (Exception e) {
				Debug.Log ("[JsonExeption]: " + e.ToString ());
			}
		}
		// When there is no stored entry, or it fails to decode, the fields of a new T become the
		// defaults and are written back so later loads find them. A T that is not an IOGDataModel
		// yields null and stores nothing.
		if (dict == null) {
			var model = new T () as IOGDataModel;
			if (model != null) {
				dict = model.toHashTable ();
				//save
				string val = string.Empty;
				try {
					val = OGJsonHelper.jsonEncode (dict);
				} catch (Exception e) {
					Debug.Log ("[JsonExeption]: " + e.ToString ());
				}
				if (m_json_ds.ContainsKey (key))
					m_json_ds [key] = val;
				else
					m_json_ds.Add (key, val);
				writeToDisk ();
			}
		}
		return dict;
	}

	/// <summary>
	/// Replaces or adds the entry under T's name and writes the file at once; a null table is
	/// ignored.
	/// </summary>
	public void saveDSModelToDisk<T>(Hashtable data) where T : class, new() {
		if (data == null)
			return;
		string key = typeof(T).Name;
		if (m_json_ds.ContainsKey (key)) {
			try {
				m_json_ds [key] = OGJsonHelper.jsonEncode(data);
				writeToDisk ();
			} catch (Exception e) {
				Debug.Log ("[JsonExeption]: " + e.ToString ());
			}
		} else {
			m_json_ds.Add (key, OGJsonHelper.jsonEncode(data));
			writeToDisk ();
		}
	}

	public string debug_DumpJson() {
		return formatToJson(m_json_ds);
	}

	private void loadFromDisk() {
		if (File.Exists (m_json_ds_path)) {
			string strJson = File.ReadAllText (m_json_ds_path);
			try {
				m_json_ds = OGJsonHelper.jsonDecode (strJson) as Hashtable;
			} catch (Exception e) {
				Debug.Log ("[JsonExeption]: " + e.ToString ());
			}
		}
	}

	private void writeToDisk() {
		try {
			string jsonString = OGJsonHelper.jsonEncode(m_json_ds);
			File.WriteAllText(m_json_ds_path, jsonString);
		} catch (Exception e) {
			Debug.Log ("[JsonExeption]: " + e.ToString ());
		}
	}
		
	/// <summary>
	/// Values are already JSON strings, so they are joined unquoted inside braces to form nested
	/// JSON. A null or empty table returns null.
	/// </summary>
	private string formatToJson(Hashtable ds) {
		if (ds == null || ds.Count == 0)
			return null;

		string s = string.Empty;
		int i = 0;
		foreach (DictionaryEntry entry in ds) {
			s += "\"" + entry.Key.ToString () + "\":" + entry.Value.ToString ();
			if (++i < ds.Count)
				s += ",";
		}
		s = "{" + s + "}";
		return s;
	}
}
