using UniRx;
using UnityEngine;

/// <summary>
/// Switch settings, on by default. Each change is kept in PlayerPrefs under the field's name.
/// </summary>
public static class VPreferences {
  public static BoolReactiveProperty soundEnabled = load("soundEnabled");
  public static BoolReactiveProperty cameraEnabled = load("cameraEnabled");
  public static BoolReactiveProperty vibrationEnabled = load("vibrationEnabled");
  public static BoolReactiveProperty lightEnabled = load("lightEnabled");

  static BoolReactiveProperty load(string key) {
    BoolReactiveProperty p = new BoolReactiveProperty(PlayerPrefs.GetInt(key, 1) == 1);
    p.Subscribe(b => PlayerPrefs.SetInt(key, b ? 1 : 0));
    return p;
  }
}
