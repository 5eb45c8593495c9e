using UnityEngine;
using System.Collections;

public class TSVReader : MonoBehaviour
{
	/// <summary>
	/// Lines are key&lt;TAB&gt;value, and a later duplicate key overwrites the earlier one. Other
	/// column counts, including an empty last line after a trailing newline, are logged and
	/// skipped.
	/// </summary>
	public static Hashtable ParseToDict(string text)
	{
		Hashtable dict = new Hashtable();
		string[] lines = text.Split('\n');

		for (int i=0; i<lines.Length; i++)
		{
			string[] splits = lines[i].Split('\t');
			if (splits.Length == 2)
			{
				if (dict.ContainsKey(splits[0]))
					dict[splits[0]] = splits[1];
				else
					dict.Add(splits[0], splits[1]);
			}
			else
			{
				Debug.LogError("TSVReader :: " + lines[i] + " is invalid.");
			}
		}
		
		return dict;
	}
	
	public static Hashtable ParseToDictWithType(string text)
	{
		Hashtable dict = new Hashtable();
		string[] lines = text.Split('\n');
		
		for (int i=0; i<lines.Length; i++)
		{
			string[] splits = lines[i].Split('\t');
			
			// A line without a third type column is logged and skipped. bool, int and float are
			// parsed (float with a dot, whatever the device's locale), anything else stays a
			// string. Add throws on a duplicate key.
			if (splits.Length < 3)
			{
				Debug.LogError("TSVReader :: " + lines[i] + " is invalid.");
				continue;
			}
			string type = splits[2];
			if (type == "bool")
			{
				dict.Add(splits[0], System.Boolean.Parse(splits[1]));
			}
			else if (type == "int")
			{
				dict.Add(splits[0], int.Parse(splits[1]));
			}
			else if (type == "float")
			{
				dict.Add(splits[0], float.Parse(splits[1], System.Globalization.CultureInfo.InvariantCulture));
			}
			else
				dict.Add(splits[0], splits[1]);
		}
		
		return dict;
	}
	
	
	public static string ConvertToTSV(Hashtable dict)
	{
		string ret = string.Empty;
		// Keys must be strings. Output follows Hashtable enumeration order, not insertion order.
		foreach(string key in dict.Keys)
		{
			ret += key + "\t" + dict[key] + "\n";
		}
		return ret;
	}
	
	public static void DebugDict(Hashtable dict)
	{
		foreach(System.Collections.DictionaryEntry de in dict)
		{
			Debug.Log(de.Key + ":" + de.Value);
		}
	}
}
