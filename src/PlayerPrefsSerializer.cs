/*
 * Stores objects in PlayerPrefs as Base64 text of their BinaryFormatter bytes. Save writes that
 * text under the key, and both Load variants decode and deserialize it.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class PlayerPrefsSerializer {
  public static BinaryFormatter bf = new BinaryFormatter();

  public static void Save(string prefKey, object serializableObject) {
    MemoryStream memoryStream = new MemoryStream();
    bf.Serialize(memoryStream, serializableObject);
    string savedata = System.Convert.ToBase64String(memoryStream.ToArray());
    PlayerPrefs.SetString(prefKey, savedata);
  }

  public static object Load(string prefKey) {
    string savedata = PlayerPrefs.GetString(prefKey, string.Empty);
    // A missing key and an empty stored string both give null.
    if (savedata == string.Empty) {
      return null;
    }

    MemoryStream memoryStream = new MemoryStream(System.Convert.FromBase64String(savedata));

    return bf.Deserialize(memoryStream);
  }

  public static object Load<T>(string prefKey) {
    // This variant tests key presence instead, returns default(T) when the key is absent, and
    // casts the result to T; value types come back boxed as object.
    if (PlayerPrefs.HasKey(prefKey) == false) {
      return default(T);
    }

    string savedata = PlayerPrefs.GetString(prefKey);
    MemoryStream memoryStream = new MemoryStream(System.Convert.FromBase64String(savedata));
    return (T)bf.Deserialize(memoryStream);
  }
}
