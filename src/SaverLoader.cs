/*
 * Saves and loads SaveData objects to files, as indented JSON through JsonUtility or as binary
 * through BinaryFormatter. Each Read and Write catches every exception and reports it through the
 * message out parameter instead of throwing. Read returns null on failure and Write returns false.
 * SaveData lets the data itself ask for a save through a listener that is not saved with it.
 */
using System;
using System.IO;

using UnityEngine;

[Serializable]
public abstract class SaveData
{
    // Unity Serializer가 인식을 못하는 필드
    [NonSerialized]
    System.Action OnSaveRequested;

    public void SetSaveRequestedListener(System.Action listener)
    {
        OnSaveRequested = listener;
    }

    public void SaveRequest()
    {
        // Throws if no listener was set through SetSaveRequestedListener.
        OnSaveRequested();
    }
}

internal class JsonSaverLoader : ISaverLoader
{
    public SaveData Read(string from, Type type, out string message)
    {
        SaveData res = null;
        message = string.Empty;

        try
        {
            string data = File.ReadAllText(from);
            // as gives null when the parsed object is not a SaveData, so the caller gets null with
            // an empty message.
            res = JsonUtility.FromJson(data, type) as SaveData;
        }
        catch (Exception e)
        {
            message = e.ToString();
        }

        return res;
    }

    public bool Write(string to, Type type, SaveData data, out string message)
    {
        bool res = false;
        message = string.Empty;

        try
        {
            // The true argument writes indented JSON.
            string _data = JsonUtility.ToJson(data, true);
            File.WriteAllText(to, _data);
            res = true;
        }
        catch (Exception e)
        {
            message = e.ToString();
        }
        return res;
    }
}

internal class BinarySaverLoader : ISaverLoader
{
    public SaveData Read(string from, Type type, out string message)
    {
        SaveData res = null;
        message = string.Empty;

        FileStream f = null;
        try
        {
            // FileMode.Open throws when the file does not exist; that ends up as null with the
            // message filled in.
            f = File.Open(from, FileMode.Open);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            res = bf.Deserialize(f) as SaveData;
        }
        catch (Exception e)
        {
            message = e.ToString();
        }
        finally
        {
            // The stream is closed in finally, so it is released even when reading fails partway.
            if (f != null)
            {
                f.Close();
            }
        }
        return res;
    }

    public bool Write(string to, Type type, SaveData data, out string message)
    {
        bool res = false;
        message = string.Empty;

        FileStream f = null;

        try
        {
            // File.Create replaces any existing file, so a failed write can leave it empty or
            // partly written.
            f = File.Create(to);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            bf.Serialize(f, data);
            res = true;
        }
        catch (Exception e)
        {
            message = e.ToString();
        }
        finally
        {
            if (f != null)
            {
                f.Close();
            }
        }

        return res;
    }
}
