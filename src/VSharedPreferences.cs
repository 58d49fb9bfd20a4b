/*
 * Reads string preferences through an Android Java helper class. init caches the current activity
 * and the class, and must run before getPreferences, which passes both the activity and the key to
 * the static getVar.
 */
using UnityEngine;

public class VSharedPreferences:MonoBehaviour {
  private AndroidJavaObject activity;
  private AndroidJavaClass clazz;

  public void init() {
    var UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    clazz = new AndroidJavaClass("com.nv.mylibrary.Clazz");
  }

  public string getPreferences(string key) {
    return clazz.CallStatic<string>("getVar", activity, key);
  }
}
