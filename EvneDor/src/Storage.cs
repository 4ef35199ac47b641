/*
 * Static helpers that save and load object graphs with XmlSerializer or BinaryFormatter, to and
 * from files, strings, byte arrays and Unity Resources text assets. Every method except
 * GetXmlString catches exceptions, logs them and reports failure as false or null, so callers must
 * check the result and cast it to the expected type. logToConsole gates only progress messages,
 * while messages from caught exceptions are logged either way. BinaryStorage adds a .bytes suffix
 * to file names.
 */
using UnityEngine;
using System;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
public static class XmlStorage {
    /// <summary>
    /// Static and shared by every caller in the process.
    /// </summary>
    public static bool logToConsole = false;
    public static bool Save(string filename, System.Object data) {
        // With no extra types, only types reachable from data's runtime type can be written.
        return Save(filename, data, new System.Type[] { });
    }
    /// <summary>
    /// Serializes data by its runtime type. FileMode.Create replaces any existing file, and the
    /// finally block closes the stream even when Serialize throws. Returns true only when
    /// serialization finished.
    /// </summary>
    public static bool Save(string filename, System.Object data, System.Type[] extraTypes) {
        if (logToConsole)
            Debug.Log("Processing Xml Serialization to file " + filename);
        try {
            XmlSerializer xmlSerializer = new XmlSerializer(data.GetType(), extraTypes);
            FileStream fileStream = new FileStream(filename, FileMode.Create);
            if (fileStream == null && !fileStream.CanWrite) {
                if (logToConsole) Debug.LogError("Error occured creating a new file stream, could not create a writeable file stream.");
                return false;
            }
            try {
                xmlSerializer.Serialize(fileStream, data);
            } finally {
                fileStream.Close();
            }
            if (logToConsole)
                Debug.Log("Xml Serialization complete.");
            return true;
        }
        catch (Exception ex) {
            Debug.Log("Xml Serialization Failed: " + ex.Message);
            // Serializer errors usually arrive wrapped, so this walks the InnerException chain to
            // log the underlying cause.
            while (ex.InnerException != null) {
                ex = ex.InnerException;
                Debug.Log("Inner Exception: " + ex.Message);
            }
        }
        return false;
    }
    public static string GetXmlString(System.Object data) {
        return GetXmlString(data, new System.Type[] { });
    }
    /// <summary>
    /// Nothing is caught here: a null data or a serializer error throws to the caller.
    /// </summary>
    public static string GetXmlString(System.Object data, System.Type[] extraTypes) {
        XmlSerializer xmlSerializer = new XmlSerializer(data.GetType(), extraTypes);
        StringWriter stringWriter = new StringWriter();
        xmlSerializer.Serialize(stringWriter, data);
        string xmlString = stringWriter.ToString();
        stringWriter.Close();
        return xmlString;
    }
    public static System.Object Load(string filename, System.Type objectType) {
        return Load(filename, objectType, new System.Type[] { });
    }
    /// <summary>
    /// Returns null with no message when the file is absent. objectType must be the root type that
    /// was written, and extraTypes must list any derived types inside it.
    /// </summary>
    public static System.Object Load(string filename, System.Type objectType, System.Type[] extraTypes) {
        if (File.Exists(filename)) {
            if (logToConsole)
                Debug.Log("Processing Xml Deserialization from file " + filename);
            try {
                XmlSerializer xmlSerializer = new XmlSerializer(objectType, extraTypes);
                FileStream fileStream = new FileStream(filename, FileMode.Open);
                System.Object result;
                try {
                    result = xmlSerializer.Deserialize(fileStream);
                } finally {
                    fileStream.Close();
                }
                if (logToConsole)
                    Debug.Log("Xml Deserialization complete.");
                return result;
            }
            catch (Exception ex) {
                Debug.LogError("Xml Deserialization Failed: " + ex.Message);
                while (ex.InnerException != null) {
                    ex = ex.InnerException;
                    Debug.LogError("Inner Exception: " + ex.Message);
                }
            }
        }
        return null;
    }
    public static System.Object Load(byte[] byteData, System.Type objectType, System.Type[] extraTypes) {
        if (logToConsole)
            Debug.Log("Attempting to deserialize from XmlByte data.");
        try {
            XmlSerializer xmlSerializer = new XmlSerializer(objectType, extraTypes);
            MemoryStream byteStream = new MemoryStream(byteData);
            System.Object result = xmlSerializer.Deserialize(byteStream);
            byteStream.Close();
            if (logToConsole)
                Debug.Log("Xml Deserialization complete.");
            return result;
        } catch (Exception ex) {
            Debug.LogError("Xml Deserialization Failed: " + ex.Message);
            while (ex.InnerException != null) {
                ex = ex.InnerException;
                Debug.LogError("Inner Exception: " + ex.Message);
            }
        }
        return null;
    }
    public static System.Object LoadFromResourceBundle(string resourceName, System.Type objectType) {
        return LoadFromResourceBundle(resourceName, objectType, new System.Type[] { });
    }
    /// <summary>
    /// Resources.Load takes a path under a Resources folder without extension, and yields null for
    /// a missing asset; the as-cast gives null when it is not a TextAsset.
    /// </summary>
    public static System.Object LoadFromResourceBundle(string resourceName, System.Type objectType, System.Type[] extraTypes) {
        if (logToConsole)
            Debug.Log("Processing Xml Deserialization from resource " + resourceName);
        TextAsset xmlFile = Resources.Load(resourceName) as TextAsset;
        if (xmlFile != null) {
            try {
                XmlSerializer xmlSerializer = new XmlSerializer(objectType, extraTypes);
                StringReader stringReader = new StringReader(xmlFile.text);
                XmlTextReader textReader = new XmlTextReader(stringReader);
                // With no resolver, the reader does not fetch external DTDs or entities referenced
                // by the XML.
                textReader.XmlResolver = null;
                System.Object result = xmlSerializer.Deserialize(textReader);
                textReader.Close();
                stringReader.Close();
                if (logToConsole)
                    Debug.Log("Xml Deserialization Complete.");
                return result;
            }
            catch (Exception ex) {
                // Only the outer message is logged. Execution then falls through to the
                // could-not-load message below, so that message also appears after a parse error.
                Debug.LogError("Xml Deserialization Failed: " + ex.Message);
            }
        }
        if (logToConsole)
            Debug.Log("Xml Deserialization Failed: Could not load resource \"" + resourceName + "\"");
        return null;
    }
    public static System.Object LoadFromString(string xmlString, System.Type objectType) {
        return LoadFromString(xmlString, objectType, new System.Type[] { });
    }
    /// <summary>
    /// Same steps as LoadFromResourceBundle, but from XML text already in memory.
    /// </summary>
    public static System.Object LoadFromString(string xmlString, System.Type objectType, System.Type[] extraTypes) {
        if (logToConsole)
            Debug.Log("Attemping to deserialze directly from string...");
        try {
            XmlSerializer xmlSerializer = new XmlSerializer(objectType, extraTypes);
            StringReader stringReader = new StringReader(xmlString);
            XmlTextReader textReader = new XmlTextReader(stringReader);
            textReader.XmlResolver = null;
            System.Object result = xmlSerializer.Deserialize(textReader);
            textReader.Close();
            stringReader.Close();
            if (logToConsole)
                Debug.Log("Xml Deserialization Complete.");
            return result;
        }
        catch (Exception ex) {
            Debug.LogError("Xml Deserialization Failed: " + ex.Message);
        }
        return null;
    }
}
public static class BinaryStorage {
    public static bool logToConsole = false;
    public static bool Save(string filename, System.Object data) {
        // Unity imports .bytes files as binary TextAssets, which LoadFromResourceBundle can read.
        // LoadFromFile appends the same suffix.
        filename += ".bytes";
        if (logToConsole)
            Debug.Log("Processing Binary Serialization to file " + filename);
        try {
            // BinaryFormatter needs every object in the graph marked Serializable, as the level
            // types are.
            BinaryFormatter formatter = new BinaryFormatter();
            Stream fileStream = new FileStream(filename, FileMode.Create);
            try {
                formatter.Serialize(fileStream, data);
            } finally {
                fileStream.Close();
            }
            if (logToConsole)
                Debug.Log("Binary Serialization Complete.");
            return true;
        }
        catch (Exception ex) {
            Debug.Log("Binary Serialization Failed: " + ex.Message);
            while (ex.InnerException != null) {
                ex = ex.InnerException;
                Debug.Log("Inner Exception: " + ex.Message);
            }
        }
        return false;
    }
    /// <summary>
    /// resourceName goes to Resources.Load unchanged; the .bytes in the log text is descriptive
    /// only, since Resources paths omit extensions.
    /// </summary>
    public static System.Object LoadFromResourceBundle(string resourceName) {
        if (logToConsole)
            Debug.Log("Processing Binary Deserialization from resource " + resourceName + ".bytes");
        TextAsset binaryFile = Resources.Load(resourceName) as TextAsset;
        if (binaryFile != null) {
            try {
                IFormatter formatter = new BinaryFormatter();
                Stream byteStream = new MemoryStream(binaryFile.bytes);
                System.Object result = formatter.Deserialize(byteStream);
                if (logToConsole)
                    Debug.Log("Binary Deserialization Complete.");
                return result;
            }
            catch (Exception ex) {
                Debug.Log("Binary Deserialization Failed: " + ex.Message);
                while (ex.InnerException != null) {
                    ex = ex.InnerException;
                    Debug.Log("Inner Exception: " + ex.Message);
                }
            }
        }
        if (logToConsole)
            Debug.Log("Binary Serialization Failed: Could not load resource \"" + resourceName + "\"");
        return null;
    }
    /// <summary>
    /// filename is given without the suffix. A missing file returns null and logs only when
    /// logToConsole is set.
    /// </summary>
    public static System.Object LoadFromFile(string filename) {
        if (logToConsole)
            Debug.Log("Processing Binary Deserialization from file " + filename + ".bytes");
        if (File.Exists(filename + ".bytes")) {
            try {
                IFormatter formatter = new BinaryFormatter();
                Stream byteStream = new FileStream(filename + ".bytes", FileMode.Open);
                System.Object result;
                try {
                    result = formatter.Deserialize(byteStream);
                } finally {
                    byteStream.Close();
                }
                if (logToConsole)
                    Debug.Log("Binary Deserialization Complete.");
                return result;
            }
            catch (Exception ex) {
                Debug.Log("Binary Deserialization Failed: " + ex.Message);
                while (ex.InnerException != null) {
                    ex = ex.InnerException;
                    Debug.Log("Inner Exception: " + ex.Message);
                }
            }
        }
        if (logToConsole)
            Debug.Log("Binary Serialization Failed: Could not find file \"" + filename + ".bytes\"");
        return null;
    }
}
