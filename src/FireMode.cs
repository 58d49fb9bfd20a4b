using System.Linq;
using UniRx;
using UnityEngine;

public class FireMode:MonoBehaviour {
  public BoolReactiveProperty isLight;

  /// <summary>
  /// The light stays on only while the chosen weapon has a laser fitted.
  /// </summary>
  public void CheckAny() {
    Game game = Game.instance;
    if (!game.buildMode.dataSave.weaponDataList[game.ui.chooseItem].equipPart.Any(x => x.Split('_')[1] == "laser")) {
      isLight.Value = false;
    }
  }
}
