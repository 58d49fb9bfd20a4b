/*
 * Provides two-language strings: a static table pairs each key with a Russian text at index 0 and
 * an English one at index 1. GetString picks one by the device's system language.
 */
using UnityEngine;

public class LanguageController {
  public class Trans {
    public string code;
    public string[] val;
    public Trans(string code, string[] val) {
      this.code = code;
      this.val = val;
    }
  }
  /// <summary>
  /// Every val array needs at least two entries, since GetString reads index 1 for any non-Russian
  /// language.
  /// </summary>
  public static Trans[] translations = new Trans[] {
    new Trans("unity_failed" , new string[] { "Не удалось загрузить видео. Проверьте соединение с интернетом" , "Failed to load the video. Check internet connection" }),
    new Trans("record_failed" , new string[] { "Не удалось определить голос" , "Unable to determine the voice" }),
    new Trans("video" , new string[] { "Открыть новый элемент за просмотр рекламы?" , "Open new element for viewing ads?" }),
    new Trans("yes" , new string[] { "Да" , "Yes" }),
    new Trans("play_now" , new string[] { "ИГРАТЬ" , "PLAY NOW"}),
    new Trans("more_games" , new string[] { "ДРУГИЕ ИГРЫ" , "MORE GAMES"}),
    new Trans("share" , new string[] { "Собирай оружие и стреляй! В приложении" , "Create weapons and shoot! In app"}),
    new Trans("app_name" , new string[] { "Собирать Оружие 3D Симулятор" , "Weapons Builder 3D Simulator"}),
    new Trans("ammo_off" , new string[] { "Закончились патроны. Перезаряди оружие" , "Out of ammo. Recharge the weapon"}),
    new Trans("ios_alert_title" , new string[] { "Ошибка" , "Error"}),
  };

  /// <summary>
  /// Linear search for the first matching code; Russian devices get index 0, every other language
  /// index 1.
  /// </summary>
  public static string GetString(string s) {
    for (int i = 0; i < translations.Length; i++) {
      if (translations[i].code == s) {
        if (Application.systemLanguage == SystemLanguage.Russian) {
          return translations[i].val[0];
        } else {
          return translations[i].val[1];
        }
      }
    }
    // Unknown keys come back unchanged, so a missing entry shows the key itself.
    return s;
  }
}
