/*
 * Drives the three screens (menu, item choice and game) by fading CanvasGroups in and out, and
 * handles the item-choice buttons. Each of those buttons either opens the game screen or goes
 * through ad and coin popups to unlock an item. Unlock state lives in Game.instance.openItemList
 * and is written to PlayerPrefs as "item"+index and "coin". init must run first: it reads
 * Game.instance, paints the lock icons and binds the coin label and the global mute to reactive
 * values. Each frame, Escape closes the topmost popup or steps back one screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using UnityEngine.Advertisements;

public class UI : MonoBehaviour
{
    Game game;

    [Header("Экраны")]
    public CanvasGroup menuCanvasGroup;
    public CanvasGroup chooseCanvasGroup;
    public CanvasGroup gameCanvasGroup;

    [Header("Меню")]
    public Text policyText;
    public Text playText;
    public Text moreGamesText;

    [Header("Выбор итема")]
    public List<Button> lockBtnList;
    /// <summary>
    /// Index of the last item tapped on the choice screen; the unlock callbacks read this field
    /// when they fire, not the index they were created for.
    /// </summary>
    public int chooseItem = 0;

    [Header("Прочее")]
    public string urlMoreGames;
    public string iOSUrlMoreGames;
    public string urlPolicy;
    public Text coinText;

    [Header("Настройки?")]
    public int rewardAds = 150;
    public int costSkins = 200;

    [Header("Звуки")]
    public AudioSource clickSnd;
    public AudioSource clickPartSnd;
    public AudioSource clickCamoSnd;
    public AudioSource clickWeaponSnd;
    public AudioSource clickBackSnd;
    public AudioSource clickLaserSnd;

    [Header("Выбор групп")]
    public RectTransform mainPageRect;
    /// <summary>
    /// Current page of the item grid, kept between 0 and 5 by btnLeft and btnRight.
    /// </summary>
    public int numGroup = 0;
    public Button leftBtn;
    public Button rightBtn;

    public void init()
    {
        // Game.instance must already exist, since every other method reads game.
        game = Game.instance;

        showChoose();

        rxSubscribe();

        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            policyText.text = "Политика Конфиденциальности";
            playText.text = "ИГРАТЬ";
            moreGamesText.text = "ДРУГИЕ ИГРЫ";
        }
    }

    void rxSubscribe()
    {
        // Muting covers every AudioSource found at that moment, inactive ones included; sources
        // created later keep their own mute until the setting changes again.
        VPreferences.soundEnabled.Subscribe((bool b) =>
        {
            AudioSource[] sndList = Resources.FindObjectsOfTypeAll<AudioSource>();

            foreach (AudioSource snd in sndList)
            {
                snd.mute = !b;
            }
        }).AddTo(this);

        // A ReactiveProperty pushes its current value on subscribe, so the label shows the saved
        // coins at once; AddTo(this) ends both subscriptions when this object is destroyed.
        game.COIN.Subscribe(x =>
        {
            coinText.text = x.ToString();
        }).AddTo(this);
    }

    public void btnPlay()
    {
        clickSnd.Play();
        changeScreen(chooseCanvasGroup, menuCanvasGroup, 1);
    }

    public void btnMoreGames()
    {
        Application.OpenURL(urlMoreGames);
    }

    public void btnPolicy()
    {
        Application.OpenURL(urlPolicy);
    }

    public void btnChoose(int num)
    {
        clickWeaponSnd.Play();

        chooseItem = num;
        // openItemList[num] is 0 for an open item, negative for one locked behind an ad, and
        // positive for a coin price; a player whose save has version 0 gets priced items without
        // paying.
        if (game.openItemList[num] == 0 || (game.openItemList[num] > 0 && IsOldPLayer()))
        {
            changeScreen(gameCanvasGroup, chooseCanvasGroup, 1);

            applyChoose();
       
        }
        else if (game.openItemList[num] < 0)
        {
            // Only a watched ad unlocks the item; Take(1) then keeps that one result.
            game.rxPopup.getResult.Where(r => r == ShowResult.Finished)
           .Take(1)
           .Subscribe(_ =>
           {
               // Hide the popup, then persist the unlock and refresh the lock icons, so the next
               // tap on the button opens the game.
               game.rxPopup.gameObject.SetActive(false);

               PlayerPrefs.SetInt("item" + Game.instance.ui.chooseItem, 1);
               Game.instance.openItemList[Game.instance.ui.chooseItem] = 0;
               Game.instance.ui.showChoose();
              
           });
           
            // This branch only shows the popup; the game screen opens only when the item is tapped
            // again after unlocking.
            game.rxPopup.gameObject.SetActive(true);


        }
        else if (game.openItemList[num] > 0)
        {
            // Example: with 250 coins and a price of 200 the purchase popup shows, and after
            // confirming 50 coins remain and are saved; with 120 coins the other branch reports 80
            // short.
            if (game.COIN.Value >= game.openItemList[num])
            {
                // Init clears disPopup, so it must run before the eventOk subscription below is
                // added to it; Take(1) makes one confirmation charge only once.
                VAdsPopup.Init(2, 0, game.openItemList[num], game.COIN.Value);

                VAdsPopup.eventOk
                    .Take(1).Subscribe(_ =>
                    {
                        Game.instance.COIN.Value -= Game.instance.openItemList[num];
                        PlayerPrefs.SetInt("coin", Game.instance.COIN.Value);

                        PlayerPrefs.SetInt("item" + Game.instance.ui.chooseItem, 1);
                        Game.instance.openItemList[Game.instance.ui.chooseItem] = 0;
                        Game.instance.ui.showChoose();


                    }).AddTo(VAdsPopup.disPopup);
            }
            else
            {
                // Watching the ad only adds rewardAds coins (120 becomes 270 at the default 150);
                // it does not buy the item, which needs another tap.
                VAdsPopup.Init(1, rewardAds, game.openItemList[num], game.COIN.Value);

                VAdsPopup.eventOk
                    .Take(1).Subscribe(_ =>
                    {
                        Game.instance.COIN.Value += rewardAds;
                        PlayerPrefs.SetInt("coin", Game.instance.COIN.Value);
                    }).AddTo(VAdsPopup.disPopup);
            }
        }
    }

    public void btnBack()
    {
        clickBackSnd.Play();
        changeScreen(menuCanvasGroup, gameCanvasGroup, 1);

        // сохраняем все изменения, если игрок их не сохранил до этого 
        game.buildMode.SaveProgress(game.buildMode.dataSave);
    }

    public void btnBack2()
    {
        clickBackSnd.Play();
        changeScreen(menuCanvasGroup, chooseCanvasGroup, 1);
    }

    public void changeScreen(CanvasGroup show, CanvasGroup hide, int mode = 0)
    {
        AdmobController.Instance.SceneLoading();
        // Every screen change resets the "slow" button: state 2 while the "slow_open" preference
        // is 0 or missing, otherwise 0.
        VButton.GetButton("slow").state.Value = PlayerPrefs.GetInt("slow_open", 0) == 0?2:0;
        switch (mode)
        {
            // Mode 0 swaps the screens instantly.
            case 0:
                hide.alpha = 0;
                show.alpha = 1;

                hide.gameObject.SetActive(false);
                show.gameObject.SetActive(true);

                break;
            // Mode 1 fades the new screen in over 0.3 s while the old one fades out in 0.15 s; the
            // old screen is deactivated only when its fade completes. Any other mode value changes
            // nothing visible.
            case 1:
                show.alpha = 0;
                show.gameObject.SetActive(true);
                show.DOFade(1, 0.3f);

                hide.DOFade(0, 0.15f).OnComplete(() =>
                {
                    hide.gameObject.SetActive(false);
                });

                break;
        }
    }

    public void showChoose()
    {
        for (int i = 0; i < game.openItemList.Count; i++)
        {
            // Child 0 is the ad lock icon and child 1 the price badge; lockBtnList needs at least
            // as many entries as openItemList.
            lockBtnList[i].transform.GetChild(0).gameObject.SetActive(game.openItemList[i] < 0);
            
            lockBtnList[i].transform.GetChild(1).gameObject.SetActive(game.openItemList[i] > 0 && !IsOldPLayer());

            if (game.openItemList[i] > 0 && !IsOldPLayer())
            {
                // The price goes to the first Text found under the button.
                lockBtnList[i].transform.GetComponentInChildren<Text>().text = game.openItemList[i].ToString();
            }
        }
    }

    void applyChoose()
    {

        // Entering the game screen activates both modes and rewinds the camo and part scroll bars
        // to 0.
        game.buildMode.gameObject.SetActive(true);
        game.fireMode.gameObject.SetActive(true);
        game.buildMode.scrollCamo.value = 0;
        game.buildMode.scrollPart.value = 0;

                           
    }

    void showPage(int n)
    {
        // Each page is 1280 units wide, so page 2 sits at x = -2560; the arrows are disabled at
        // pages 0 and 5.
        float tileSize = 1280;
        mainPageRect.DOLocalMoveX(-tileSize * n, 0.3f);

        leftBtn.interactable = n != 0 ? true : false;
        rightBtn.interactable = n != 5 ? true : false;
    }

    public void btnLeft()
    {
        clickSnd.Play();
        numGroup = Mathf.Clamp(numGroup - 1, 0, 5);
        showPage(numGroup);
    }

    public void btnRight()
    {
        clickSnd.Play();
        numGroup = Mathf.Clamp(numGroup + 1, 0, 5);
        showPage(numGroup);
    }
    
    public void btnChangeMode()
    {
        clickSnd.Play();
        // Toggles the modes: if build was active, fire becomes active and build inactive;
        // otherwise fire turns off and build on. The second line reads the state the first line
        // just set.
        game.fireMode.gameObject.SetActive(game.buildMode.gameObject.activeSelf);
        game.buildMode.gameObject.SetActive(!game.fireMode.gameObject.activeSelf);
        game.fireMode.isLight.Value = false;
    }

    public void btnShare()
    {
        string storeURL = "#jalsazo URL";
        // Built from the current time in milliseconds with the decimal point removed; for example,
        // Time.time 12.3456 gives "img_123456".
        string filename = "img_" + (Time.time * 1000).ToString().Replace(".", string.Empty);
        string shareMessage = LanguageController.GetString("share") + " " + LanguageController.GetString("app_name") + " " + storeURL;
        // The game screen is hidden during the share call and restored two frames later by the
        // timer below.
        gameCanvasGroup.alpha = 0;
        GetComponent<Share>().OnShareTextWithImage(shareMessage, filename);

        Observable.TimerFrame(2)
            .Subscribe(_ =>
            {
                gameCanvasGroup.alpha = 1;
            });
    }

    public void btnAds()
    {
        VAdsPopup.Init(0, rewardAds);

        VAdsPopup.eventOk
            .Take(1).Subscribe(_ =>
            {
                Game.instance.COIN.Value += rewardAds;
                PlayerPrefs.SetInt("coin", Game.instance.COIN.Value);
            }).AddTo(VAdsPopup.disPopup);
    }


    public bool IsOldPLayer()
    {
        // No saved "data" means a new player; otherwise the stored DataSave is read on every call,
        // and version 0 marks an old player.
        if (!PlayerPrefs.HasKey("data")) return false;

        DataSave loadedData = (DataSave)PlayerPrefsSerializer.Load("data");

        if (loadedData.version == 0) return true;
        else return false;
    }
    
    void Update()
    {

        // The menu check runs first, so a switch to the menu started by this same press does not
        // also quit.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (menuCanvasGroup.gameObject.activeSelf)
            {
                Application.Quit();
            }

            if (chooseCanvasGroup.gameObject.activeSelf && !game.rxPopup.gameObject.activeSelf)
            {
                changeScreen(menuCanvasGroup, chooseCanvasGroup, 1);
            }
            else if (chooseCanvasGroup.gameObject.activeSelf && game.rxPopup.gameObject.activeSelf)
            {
                game.rxPopup.OnClosePopupButton();
            }

            // On the game screen a press closes the money popup first, then the other popup, and
            // goes back to the menu only when neither is open.
            if (gameCanvasGroup.gameObject.activeSelf)
            {
                if (game.rxPopupMoney.gameObject.activeSelf)
                {
                    game.rxPopupMoney.OnClosePopupButton();
                }
                else if (game.rxPopup.gameObject.activeSelf)
                {
                    game.rxPopup.OnClosePopupButton();
                }
                else
                {
                    changeScreen(menuCanvasGroup, gameCanvasGroup, 1);

                }
            }
        }
        print(IsOldPLayer());
    }
}
