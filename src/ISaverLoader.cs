/*
 * Reads and writes SaveData for a type at a location and reports a message through an out
 * parameter. SaveFormat names the binary, XML and JSON formats.
 */
using System;
using System.Linq;

public interface ISaverLoader
{
    SaveData Read(string from, Type type, out string message);

    bool Write(string to, Type type, SaveData data, out string message);
}

public enum SaveFormat
{
    Binary, XML, JSON
}
