/*
 * Copies an object's public fields to and from a Hashtable by reflection and encodes that table as
 * JSON through OGJsonHelper. The extension methods give Hashtables, string dictionaries and JSON
 * strings the same encode and decode shortcuts.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class IOGDataModel {

	public IOGDataModel() {}

	public virtual void fromHashTable(Hashtable dic) {
		FieldInfo[] fieldInfo = this.GetType().GetFields();
		foreach (FieldInfo fi in fieldInfo) {
			if (dic.ContainsKey(fi.Name)) {
				// Keys with no matching public field are ignored, and fields with no key keep
				// their value. Convert.ChangeType converts the stored value to the field's type,
				// so a number decoded as another numeric type can still fill the field.
				fi.SetValue(this, System.Convert.ChangeType(dic[fi.Name], fi.FieldType));
			}
		}
	}

	public virtual Hashtable toHashTable() {
		Hashtable dic = new Hashtable();
		FieldInfo[] fieldInfo = this.GetType().GetFields();
		foreach (FieldInfo fi in fieldInfo) {
			dic.Add(fi.Name, fi.GetValue(this));
		}
		return dic;
	}

	public string getJSON() {
		string json = OGJsonHelper.jsonEncode(this.toHashTable());
		return json;
	}
}
public static class MiniJsonExtensions {

	public static string toJson (this Hashtable obj) {
		return OGJsonHelper.jsonEncode(obj);
	}

	public static string toJson (this Dictionary<string, string> obj) {
		return OGJsonHelper.jsonEncode(obj);
	}

	public static ArrayList arrayListFromJson (this string json) {
		return OGJsonHelper.jsonDecode(json) as ArrayList;
	}

	public static Hashtable hashtableFromJson (this string json) {
		return OGJsonHelper.jsonDecode(json) as Hashtable;
	}
}
