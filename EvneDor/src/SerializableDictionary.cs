/*
 * Lets a Dictionary survive Unity serialization, which cannot store dictionaries directly, by
 * mirroring it into two parallel serialized lists. Before serializing, the lists are rebuilt from
 * the current pairs; after deserializing, the dictionary is cleared and refilled from the lists by
 * index. The key and value types therefore both need to be types Unity can serialize.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
    [SerializeField]
    List<TKey> keys = new List<TKey>();

    [SerializeField]
    List<TValue> values = new List<TValue>();

    /// <summary>
    /// Rebuilding both lists from the same enumeration keeps keys[i] paired with values[i].
    /// </summary>
    public void OnBeforeSerialize()
    {
        Debug.Log(string.Format("SERIALIZE: About to serialize {0} with {1} keys.", this.GetHashCode(), this.Count));
        keys.Clear();
        values.Clear();
        foreach(KeyValuePair<TKey, TValue> pair in this)
        {
            keys.Add(pair.Key);
            values.Add(pair.Value);
        }
        Debug.Log(string.Format("SERIALIZE: Finished serializing {0} with {1} keys.", this.GetHashCode(), this.Count));
    }

    public void OnAfterDeserialize()
    {
        Debug.Log(string.Format("SERIALIZE: About to deserialize {0} with {1} keys.", this.GetHashCode(), this.keys.Count));
        // Clearing first makes the lists the only source of the restored contents.
        this.Clear();

        // Unequal counts mean one type failed to serialize and the pairs can no longer be matched,
        // so it throws instead of pairing items wrongly.
        if (keys.Count != values.Count)
            throw new System.Exception(string.Format("there are {0} keys and {1} values after deserialization. Make sure that both key and value types are serializable.", keys.Count, values.Count));

        for (int i = 0; i < keys.Count; i++)
            this.Add(keys[i], values[i]);
        Debug.Log(string.Format("SERIALIZE: Finished deserializing {0} with {1} keys.", this.GetHashCode(), this.keys.Count));
    }
}
