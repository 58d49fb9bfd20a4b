// Stand-ins for the game's plug-ins and device side: Unity Ads, the AdMob controller, the share
// plug-in and the Android bridge with the old app's preferences. No ad is shown and nothing is shared:
// each call is logged, and an ad always reports that it was watched to the end.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEngine.Advertisements {
  public enum ShowResult { Failed, Skipped, Finished }

  public class ShowOptions {
    public Action<ShowResult> resultCallback;
  }

  public static class Advertisement {
    /// <summary>What each ad reports: watched unless the example's "ad" command sets a skip or a failure.</summary>
    public static ShowResult result = ShowResult.Finished;

    public static void Show(string placementId, ShowOptions showOptions) {
      Debug.Log("Ad shown: " + placementId + " (" + result + ")");
      showOptions?.resultCallback?.Invoke(result);
    }
  }
}

public class AdmobController {
  public static AdmobController Instance { get; } = new AdmobController();
  public void SceneLoading() => Debug.Log("Admob: scene loading");
}

public class Share : MonoBehaviour {
  public void OnShareTextWithImage(string text, string filename) => Debug.Log("Share: " + text + " [" + filename + "]");
}

namespace UnityEngine {
  /// <summary>A Java class name resolves to the stand-in class of the same full name; its static
  /// members are reached by reflection.</summary>
  public class AndroidJavaObject {
    protected readonly Type type;
    public AndroidJavaObject(Type type) { this.type = type; }

    public T GetStatic<T>(string fieldName) {
      var member = type.GetMember(fieldName, BindingFlags.Public | BindingFlags.Static).First();
      return (T)(member is PropertyInfo p ? p.GetValue(null) : ((FieldInfo)member).GetValue(null));
    }

    public T CallStatic<T>(string methodName, params object[] args) =>
      (T)type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
  }

  public class AndroidJavaClass : AndroidJavaObject {
    public AndroidJavaClass(string className) : base(typeof(AndroidJavaClass).Assembly.GetType(className, true)) { }
  }
}

namespace com.unity3d.player {
  public static class UnityPlayer {
    public static AndroidJavaObject currentActivity { get; } = new AndroidJavaObject(typeof(UnityPlayer));
  }
}

namespace com.nv.mylibrary {
  /// <summary>The old app's preferences on the device: key=value lines in android_prefs.txt.</summary>
  public static class Clazz {
    public static string getVar(AndroidJavaObject activity, string key) =>
      File.Exists("android_prefs.txt")
        ? File.ReadAllLines("android_prefs.txt").Where(l => l.StartsWith(key + "=")).Select(l => l.Substring(key.Length + 1)).FirstOrDefault()
        : null;
  }
}
