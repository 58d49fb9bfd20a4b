/*
 * Game boots the scene in Awake and exposes itself through the static instance. It restores the
 * saved coin count, then initializes the database, the unlocked items, the UI, both popups and
 * every weapon in that order, and keeps the screen awake. loadOpenItem uses 0 in openItemList to
 * mean unlocked.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class Game:MonoBehaviour {
  public static Game instance;
  [Header ("Контроллеры")]
  public UI ui;
  public RxPopup rxPopup;
  public RxPopup rxPopupMoney;
  public DataBase db;
  public BuildMode buildMode;
  public FireMode fireMode;
  new public Camera camera;
  public VSharedPreferences preferences;

  [Header ("Настройки")]
  public List<int> openItemList;
  public IntReactiveProperty COIN;

  [Header ("Объекты")]
  public List<Weapon> weaponList;

  private void Awake() {
    instance = this;
    // Must run before loadOpenItem, which reads the native flags through preferences.
    preferences.init ();
    COIN.Value = PlayerPrefs.GetInt ("coin", 0);

    db.init();
    loadOpenItem();
    ui.init();
    rxPopup.init();
    rxPopupMoney.init();
    foreach (Weapon w in weaponList) {
      w.init();
    }

    Screen.sleepTimeout = SleepTimeout.NeverSleep;
  }

  private void loadOpenItem() {
    List<int> chooseItemList = new List<int>();

    // Only flags 9–13 and 15 with value 1 add an item index, e.g. choose9 = "1" unlocks index 5;
    // other flags and non-numeric values are ignored.
    for (int i = 1; i <= 18; i++) {
      int chooseValue = 0;
      if (int.TryParse (preferences.getPreferences ("choose" + i), out chooseValue)) {
        if (chooseValue == 1) {
          if (i==9) {
            chooseItemList.Add (5);
          }
          if (i == 10) {
            chooseItemList.Add (2);
          }
          if (i == 11) {
            chooseItemList.Add (13);
          }
          if (i == 12) {
            chooseItemList.Add (15);
          }
          if (i == 13) {
            chooseItemList.Add (22);
          }
          if (i == 15) {
            chooseItemList.Add (21);
          }
        }
      }
    }

    for (int i = 0; i < openItemList.Count; i++) {
      // An entry is set to 0 if it already is 0, if PlayerPrefs "item"+i is 1, or if a native flag
      // mapped to i, e.g. item3 = 1 zeroes openItemList[3].
      if (openItemList [i] == 0 || PlayerPrefs.GetInt ("item" + i, 0) == 1 || chooseItemList.Any (x => x == i)) {
        openItemList [i] = 0;
      }
    }
  }

  [ContextMenu ("Delete Prefs")]
  private void deletePrefs () {
    // Clears all PlayerPrefs, coins and item unlocks included, but not the native preferences.
    PlayerPrefs.DeleteAll ();
  }
}
