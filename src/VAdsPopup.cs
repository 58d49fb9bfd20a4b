/*
 * Shows a modal popup that pauses the game and either confirms a coin purchase or plays a rewarded
 * ad, then reports success through the static eventOk subject. Callers use the static Init, which
 * finds the popup even when it is inactive, sets its text by type and clears disPopup. Callers
 * then subscribe to eventOk and add that subscription to disPopup, so the next Init drops it. The
 * subscriber added by init hides the popup on success, and OnDisable restores the time scale saved
 * when the popup opened.
 */
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UniRx;
public class VAdsPopup : MonoBehaviour
{
    //0 - ads
    //1 - not enough + ads
    //2 - покупка
    public enum typeAds { CARSHOP_PART = 3, CARSHOP_SLOWMO = 4 }

    public static Subject<bool> eventOk = new Subject<bool>();
    /// <summary>
    /// Receives the ad result from Advertisement.Show; within this class only btnYes subscribes to
    /// it.
    /// </summary>
    ISubject<ShowResult> getResult = new Subject<ShowResult>();

    public static CompositeDisposable disPopup = new CompositeDisposable();

    public Text messageText;
    [HideInInspector]
    public int typePopup;
    float timeScale;

    public static void Init(int num = 3, int reward = 0, int cost = 0, int coin = 0)
    {
        // FindObjectsOfTypeAll also finds the popup while its GameObject is inactive.
        VAdsPopup popup = Resources.FindObjectsOfTypeAll<VAdsPopup>().FirstOrDefault();

        if (popup != null)
        {
            popup.init(num, reward, cost, coin);
        }
        else
        {
            print("не могу найти popup с рекламой");
        }
    }

    public static void Init(typeAds type)
    {
        Init((int)type);
    }

    public void init(int num, int reward, int cost, int coin)
    {
        // Saves the current time scale for OnDisable, then pauses the game while the popup is up.
        timeScale = Time.timeScale;
        Time.timeScale = 0;
        disPopup.Clear();
        gameObject.SetActive(true);

        typePopup = num;


        // Registered after the Clear, so every popup shown this way hides itself once a success is
        // reported.
        eventOk.Subscribe(_ =>
        {
            gameObject.SetActive(false);
        }).AddTo(disPopup);

        bool RUS = Application.systemLanguage == SystemLanguage.Russian;

        if (num == 0)//ads
        {
            messageText.text = RUS ? "Посмотреть рекламу и получить <b>" + reward + "</b> монет?" : "View ads and get <b>" + reward + "</b> coins?";
        }
        if (num == 1)//NOT ENOUGH
        {
            // The shortfall is cost - coin; for example, a price of 200 with 120 coins shows 80.
            messageText.text = RUS ? "Не хватает <b>" + (cost - coin) + "</b> монет.\nПосмотреть рекламу и получить <b>" + reward + "</b> монет?" : "Not enough <b>" + (cost - coin) + "</b> coins.\nView ads and get <b>" + reward + "</b> coins?";
        }
        if (num == 2)
        {
            messageText.text = RUS ? "Купить выбранный элемент за <b>" + cost + "</b> монет?" : "Buy the selected item for <b>" + cost + "</b> coins?";
        }
        if (num == 3)
        {
            messageText.text = RUS ? "Открыть новый элемент за просмотр рекламы?" : "Open new element for viewing ads?";
        }
        if (num == 4)
        {
            messageText.text = RUS ? "Открыть замедление за просмотр рекламы?" : "Open slow motion for viewing ads?";
        }
    }

    private void OnDisable()
    {
        Time.timeScale = timeScale;
        gameObject.SetActive(false);
    }


    public void btnNo()
    {
        // Closing without confirming leaves eventOk silent; pending subscriptions stay in disPopup
        // until the next Init clears them.
        Game.instance.ui.clickSnd.Play();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A purchase (2) is confirmed at once; the other popups show a rewarded ad and confirm only
    /// when it was watched to the end.
    /// </summary>
    public void btnYes()
    {
        Game.instance.ui.clickSnd.Play();

        if (typePopup == 2)
        {
            eventOk.OnNext(true);
            return;
        }

        // Take(1) keeps only this ad's result; a skipped or failed ad confirms nothing, and the
        // popup stays open.
        getResult.Take(1)
            .Where(r => r == ShowResult.Finished)
            .Subscribe(_ => eventOk.OnNext(true))
            .AddTo(disPopup);
        Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = getResult.OnNext });
    }

    void show_ads_test()
    {
        // Builds a full-screen overlay with a 90% opaque black backdrop and green "ADS SHOW" text,
        // then destroys it after one second.
        GameObject cnvs = new GameObject();
        cnvs.AddComponent<Canvas>();
        cnvs.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;

        GameObject back = new GameObject();
        back.transform.SetParent(cnvs.transform);
        back.AddComponent<Image>();
        back.GetComponent<RectTransform>().anchorMin = Vector2.zero;
        back.GetComponent<RectTransform>().anchorMax = Vector2.one;
        back.transform.localPosition = Vector3.zero;
        back.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.9f);

        GameObject text = new GameObject();
        text.transform.SetParent(cnvs.transform);
        text.AddComponent<Text>();
        text.transform.localScale = Vector3.one;
        text.transform.localPosition = Vector3.zero;
        text.GetComponent<RectTransform>().anchorMin = Vector2.zero;
        text.GetComponent<RectTransform>().anchorMax = Vector2.one;
        text.GetComponent<Text>().font = Resources.GetBuiltinResource<Font>("Arial.ttf");
        text.GetComponent<Text>().text = "ADS SHOW";
        text.GetComponent<Text>().fontSize = 50;
        text.GetComponent<Text>().color = Color.green;
        text.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;

        Observable.Timer(TimeSpan.FromSeconds(1))
            .Subscribe(_ =>
            {
                Destroy(cnvs);

            });
    }


    #region TEST

    void Update()
    {

        // Escape hides the popup, which also restores the time scale through OnDisable.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            gameObject.SetActive(false);
        }

    }

    #endregion
}
