using UnityEngine;
using System;

/// <summary>
/// ODBMgr. Small key/value store on PlayerPrefs. A missing key gives the default: 0, false, "".
/// Bools are kept as 1/0, dates as round-trip ("o") text.
/// </summary>
public class ODBMgr : Singleton<ODBMgr>
{
	public int getInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public void setInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public bool getBool(string key)
	{
		return getBool(key, false);
	}

	public bool getBool(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public void setBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public string getString(string key)
	{
		return getString(key, string.Empty);
	}

	public string getString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public void setString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public void setDateTime(string key, DateTime value)
	{
		PlayerPrefs.SetString(key, value.ToString("o"));
	}

	public void sync()
	{
		PlayerPrefs.Save();
	}
}
