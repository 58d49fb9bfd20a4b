/*
 * Drives a rewarded-ad popup. init localizes the labels on Russian devices, the yes button shows
 * the "rewardedVideo" ad and passes its ShowResult into getResult, and the close button hides the
 * popup. Both buttons play the click sound.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class RxPopup : MonoBehaviour {
  public Text messageText, message2Text, yesText2, yesText, noText;
  public Button okBtn2;
  public ISubject<ShowResult> getResult = new Subject<ShowResult>();

  public void init()
  {
    if (Application.systemLanguage == SystemLanguage.Russian) {
      messageText.text = "Открыть новое оружие за просмотр рекламы?";
      yesText.text = "ДА";
      noText.text = "НЕТ";
      // The second yes button is optional, so yesText2 is set only when okBtn2 is assigned.
      if (okBtn2) {
        yesText2.text = "ДА";
      }
    }
  }

  /// <summary>
  /// Shows a rewarded ad; its result goes to getResult, whose subscribers close the popup.
  /// </summary>
  public void OnYesPopupButton() {
    Game.instance.ui.clickSnd.Play();
    Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = getResult.OnNext });
  }

  public void OnClosePopupButton() {
    this.gameObject.SetActive(false);
    Game.instance.ui.clickSnd.Play();
  }
}
