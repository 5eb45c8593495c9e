using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// Keeps data models as XML, one file per model type under Application.persistentDataPath
/// ("OGDatastore_" + type name + ".xml"). A model is read once and then cached, so every
/// GetModel call for a type returns the same object until it is deleted.
/// </summary>
public class OGDatastore : Singleton<OGDatastore>, IOGDatastore
{
    private const string FilePrefix = "OGDatastore_";
    private const string FileExtension = ".xml";

    private Dictionary<Type, object> m_models = new Dictionary<Type, object>();
    private bool m_enableLogging = false;

    // A device may end the app while it is paused, and quitting ends it: what is kept is written then.
    void OnApplicationPause(bool paused)
    {
        if (paused)
            SaveAllModelsToDisk(false);
    }

    void OnApplicationQuit()
    {
        SaveAllModelsToDisk(false);
    }

    public void EnableLogging(bool enableLogging)
    {
        m_enableLogging = enableLogging;
    }

    public GameDb gameDb
    {
        get { return (GameDb)GetModel<GameDb>(); }
    }

    /// <summary>
    /// Returns the cached model, else the one on disk, else a new T when there is no file or it
    /// cannot be read.
    /// </summary>
    public object GetModel<T>() where T : class, new()
    {
        object model;
        if (m_models.TryGetValue(typeof(T), out model))
            return model;

        string path = GetModelPath(typeof(T));
        if (File.Exists(path))
        {
            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    model = new XmlSerializer(typeof(T)).Deserialize(stream);
                }
                Log("Loaded " + typeof(T).Name + " from " + path);
            }
            catch (Exception e)
            {
                Debug.LogWarning("OGDatastore :: Cannot read " + path + ", a new " + typeof(T).Name + " is used. " + e.Message);
                model = null;
            }
        }

        if (model == null)
        {
            model = new T();
            Log("New " + typeof(T).Name + " created");
        }

        m_models[typeof(T)] = model;
        return model;
    }

    /// <summary>
    /// Writes every cached model, one model a frame in a coroutine when useCoroutine, else all
    /// at once.
    /// </summary>
    public void SaveAllModelsToDisk(bool useCoroutine = true)
    {
        if (useCoroutine)
        {
            StartCoroutine(SaveAllModelsCoroutine());
        }
        else
        {
            foreach (KeyValuePair<Type, object> entry in new List<KeyValuePair<Type, object>>(m_models))
            {
                WriteModel(entry.Key, entry.Value);
            }
        }
    }

    private IEnumerator SaveAllModelsCoroutine()
    {
        List<KeyValuePair<Type, object>> entries = new List<KeyValuePair<Type, object>>(m_models);
        foreach (KeyValuePair<Type, object> entry in entries)
        {
            object cached;
            // a model deleted since the save began stays deleted
            if (m_models.TryGetValue(entry.Key, out cached) && cached == entry.Value)
                WriteModel(entry.Key, entry.Value);
            yield return null;
        }
    }

    private void WriteModel(Type type, object model)
    {
        string path = GetModelPath(type);
        using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
        {
            new XmlSerializer(type).Serialize(stream, model);
        }
        Log("Saved " + type.Name + " to " + path);
    }

    public string ReadModelFromDiskAsXmlString<T>() where T : class
    {
        string path = GetModelPath(typeof(T));
        if (!File.Exists(path))
            return string.Empty;
        return File.ReadAllText(path);
    }

    public string ReadAllModelsFromDiskAsXmlString()
    {
        StringBuilder sb = new StringBuilder();
        foreach (string path in GetModelFiles())
        {
            sb.Append(Path.GetFileName(path)).Append(":\n");
            sb.Append(File.ReadAllText(path)).Append("\n\n");
        }
        return sb.ToString();
    }

    public void DeleteModelFromDisk<T>() where T : class
    {
        string path = GetModelPath(typeof(T));
        if (File.Exists(path))
            File.Delete(path);
        m_models.Remove(typeof(T));
        Log("Deleted " + typeof(T).Name);
    }

    public void DeleteAllModelsFromDisk()
    {
        foreach (string path in GetModelFiles())
        {
            File.Delete(path);
        }
        m_models.Clear();
        Log("Deleted all models");
    }

    private static string GetModelPath(Type type)
    {
        return Application.persistentDataPath + "/" + FilePrefix + type.Name + FileExtension;
    }

    private static string[] GetModelFiles()
    {
        string[] files = Directory.GetFiles(Application.persistentDataPath, FilePrefix + "*" + FileExtension);
        Array.Sort(files, StringComparer.Ordinal);
        return files;
    }

    private void Log(string msg)
    {
        if (m_enableLogging)
            Debug.Log("OGDatastore :: " + msg);
    }
}
