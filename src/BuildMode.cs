/*
 * Runs a weapon customization screen. On enable it loads per-weapon save data from PlayerPrefs, or
 * builds it on first launch, slides the chosen weapon in, and wires the flip and slow-motion
 * toggles. The camo and part pads list items. Clicking a free item equips it. Clicking a locked
 * one opens a coin purchase popup or an ad popup, and either path removes the item from that
 * weapon's lock list. dataSave and weaponNum are shared by every handler, so StartSet must run
 * before any click. The equipped part names in dataSave decide which weapon child objects
 * ShowProgress turns on, and progress is written back on disable, pause and quit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;
using UniRx.Triggers;

using Random = UnityEngine.Random;

public class BuildMode : MonoBehaviour
{
    public Game game;

    [Header("UI")]
    public Transform camoPadTrans;
    /// <summary>
    /// Entry i is camo index i: ShowCamo compares i with the weapon's skins value and its lockCamo
    /// list.
    /// </summary>
    public List<Item> camoItemList;

    public Transform partPadTrans;
    public Transform partContentPadTrans;

    public GameObject downBtnPadObj;
    public GameObject leftBtnPadObj;

    public Text coinText;

    public Button leftPartBtn;
    public Button rightPartBtn;

    public Button leftCamoBtn;
    public Button rightCamoBtn;

    public Scrollbar scrollCamo;
    public Scrollbar scrollPart;

    public Transform contentCamoTrans;
    public Transform contentPartTrans;

    [Header("Префабы")]
    public GameObject itemPrefab;

    [Header("Настройки")]
    public List<Weapon.SetPart> startSetPartList;

    [Header("Параметры")]
    public List<Weapon.SetPart> setPartList;

    /// <summary>
    /// Time scale and audio pitch used while the slow button's state is 1; for example 0.3 runs the
    /// game at 30% speed.
    /// </summary>
    public float slowK = 0.3f;

    /// <summary>
    /// The first startSetPartList.Count entries are stock buttons, then one per setPartList entry,
    /// so itemList[i + startSetPartList.Count] pairs with setPartList[i].
    /// </summary>
    public List<Item> itemList;

    /// <summary>
    /// Indexes both game.weaponList and dataSave.weaponDataList, which relies on the two lists
    /// being in the same order.
    /// </summary>
    private int weaponNum;

    private Weapon weapon;

    public int choosePartNum;

    public DataSave dataSave;

    // Новое
    [Header("Новое")]
    public Transform gunTrans;

    private void OnEnable()
    {
        // StartSet runs 0.01 seconds later instead of inside OnEnable, so game.ui.chooseItem is
        // read at that later moment.
        Invoke("StartSet", 0.01f);
    }

    private void OnDisable()
    {
        SaveProgress(dataSave);
    }

    /// <summary>
    /// Holds the okBtn2 purchase subscription; it is cleared before each new purchase popup so only
    /// the latest item's buy handler stays attached.
    /// </summary>
    private CompositeDisposable disposableAds;
    /// <summary>
    /// Holds the ad reward subscriptions made by ShowPopup, cleared on every ShowPopup call.
    /// </summary>
    private CompositeDisposable disposableAds2;

    public void StartSet()
    {
        weaponNum = game.ui.chooseItem;
        weapon = game.weaponList[weaponNum];
        // An existing "data" key is loaded and padded for new weapons; otherwise fresh data is
        // built and saved.
        dataSave = PlayerPrefs.HasKey("data") ? LoadProgress() : FirstLaunchProgress();

        ShowProgress();
        // The gun starts 30 units to the left and eases to x = 0 over 0.5 s with an overshoot.
        gunTrans.transform.position = Vector3.left * 30;
        gunTrans.DOMoveX(0, 0.5f).SetEase(Ease.OutBack);
        camoPadTrans.gameObject.SetActive(false);
        partPadTrans.gameObject.SetActive(false);
        downBtnPadObj.SetActive(true);
        leftBtnPadObj.SetActive(true);

        // Hide every weapon's parent object, then show only the chosen one.
        foreach (var a in game.weaponList)
            a.transform.parent.gameObject.SetActive(false);

        weapon.transform.parent.gameObject.SetActive(true);

        if (weapon.magTrans)
            weapon.magTrans.localPosition = weapon.startMagPosition;

        //flip left right
        VButton.GetButton("flip").state
            .TakeUntilDisable(gameObject)
            .Subscribe(x =>
        {
            // State x times 180 degrees about Y: 0 faces forward, 1 is mirrored. SetUpdate(true)
            // runs the tween on unscaled time, so the flip is not slowed by slow motion.
            gunTrans.DORotate(Vector3.up * (180 * (x)), 0.3f).SetUpdate(true);
        });
        // Each opening resets the flip to 0, turning the gun back to face forward.
        VButton.GetButton("flip").state.Value = 0;

        //slowmo
        VButton.onClick
            .Where(x => x.nameObject == "slow")
            .TakeUntilDisable(gameObject)
            .Subscribe(x =>
        {
            //открыт slow?
            if(PlayerPrefs.GetInt("slow_open", 0) == 0)
            {
                // Slow motion is still locked, so an ad popup is offered; when it succeeds, the
                // unlock flag is stored and slow mode is switched on at once.
                VAdsPopup.Init(VAdsPopup.typeAds.CARSHOP_SLOWMO);
                VAdsPopup.eventOk.Take(1).Subscribe(_ => {
                    PlayerPrefs.SetInt("slow_open", 1);//open
                    VButton.GetButton("slow").state.Value = 1;//включил
                }).AddTo(VAdsPopup.disPopup);
            }
            else
                VButton.GetButton("slow").state.Value = (VButton.GetButton("slow").state.Value != 1 ? 1 : 0);
        });

        VButton.GetButton("slow").state
            .TakeUntilDisable(gameObject)
            .Subscribe(x => {
            // Only state 1 means slow; states 0 and 2 (locked) both restore normal speed.
            Time.timeScale = (x != 1) ? 1f : slowK;

            // FindObjectsOfTypeAll also returns inactive sources; every source except the two
            // named clips gets the matching pitch, so sounds slow down with the game.
            foreach (var a in Resources.FindObjectsOfTypeAll<AudioSource>())
                if (a.name != "menu_slowmo_01" && a.name != VSound.TAP_CLIP_NAME)
                    a.pitch = (x != 1) ? 1f : slowK;

            // The lock icon is shown only while the state is 2.
            VLab.findChildObj(VButton.GetButton("slow").transform, "lock")
                .SetActive(VButton.GetButton("slow").state.Value == 2);
        });

        // The initial state is 2 if slow mode was never unlocked, else 0; this emission also runs
        // the handler above, so time scale returns to 1 on every opening.
        VButton.GetButton("slow").state
            .Value = PlayerPrefs.GetInt("slow_open", 0) == 0 ? 2 : 0;
    }

    void Start()
    {
        // camoBtnClick, ShowPopup and the part handlers call Clear on these, so they must exist
        // before those run.
        disposableAds = new CompositeDisposable();
        disposableAds2 = new CompositeDisposable();

        // Every coin change updates the label and the "coin" PlayerPrefs value; AddTo(this) ends
        // the subscription when this component is destroyed.
        Game.instance.COIN
            .Subscribe(x => {
                coinText.text = x.ToString();
                PlayerPrefs.SetInt("coin", x);
        })
        .AddTo(this);
    }

    /// <summary>
    /// t = 1 offers an ad for coins; t = 0 and t = 2 compare coins with selectedCost, so the caller
    /// must set selectedCost first; t = 2 also arms an ad reward. Example: cost 500 with 320 coins
    /// shows a shortfall of 180 and hides the buy button.
    /// </summary>
    public void ShowPopup(int t)
    {
        // Dropping earlier reward subscriptions means one finished ad pays at most once for the
        // current popup.
        disposableAds2.Clear();

        if(t != 1)
        {
            if (Application.systemLanguage == SystemLanguage.Russian)
            {
                if (Game.instance.COIN.Value >= selectedCost)
                {
                    game.rxPopupMoney.message2Text.text = "Купить выбранный элемент?";
                    game.rxPopupMoney.okBtn2.gameObject.SetActive(true);
                }
                else
                {
                    game.rxPopupMoney.message2Text.text = "Для покупки элемента не хватает " + (selectedCost - Game.instance.COIN.Value) + ".\nПосмотреть рекламу и получить " + Game.instance.ui.rewardAds + " монет?";
                    game.rxPopupMoney.okBtn2.gameObject.SetActive(false);
                }
            }
            else
            {
                if (Game.instance.COIN.Value >= selectedCost)
                {
                    game.rxPopupMoney.message2Text.text = "Buy the selected item?";
                    game.rxPopupMoney.okBtn2.gameObject.SetActive(true);
                }
                else
                {
                    game.rxPopupMoney.message2Text.text = "To buy an item, there is not enough " + (selectedCost - Game.instance.COIN.Value) + ".\nView ads and get " + Game.instance.ui.rewardAds + " coins?";
                    game.rxPopupMoney.okBtn2.gameObject.SetActive(false);
                }

            }
        }

        //просмотр рекламы
        if (t == 1)
        {
            Game.instance.ui.clickSnd.Play();
            game.rxPopupMoney.okBtn2.gameObject.SetActive(false);

            // Only a Finished ad result counts; Take(1) grants rewardAds once, then the popup
            // closes.
            game.rxPopupMoney.getResult
            .Where(r => r == ShowResult.Finished)
            .Take(1)
            .Subscribe(__ => {
                game.rxPopupMoney.gameObject.SetActive(false);
                Game.instance.COIN.Value += Game.instance.ui.rewardAds;
            })
            .AddTo(disposableAds2);

            if (Application.systemLanguage == SystemLanguage.Russian)
            {
                game.rxPopupMoney.message2Text.text = "Посмотреть рекламу и получить " + Game.instance.ui.rewardAds + " монет?";
            }
            else
            {
                game.rxPopupMoney.message2Text.text = "View ads and get " + Game.instance.ui.rewardAds + " coins?";
            }
        }

        //если не хватает монет
        if (t == 2)
        {
            game.rxPopupMoney.getResult
                .Where(r => r == ShowResult.Finished)
                .Take(1)
                .Subscribe(__ =>
                {
                    game.rxPopupMoney.gameObject.SetActive(false);
                    Game.instance.COIN.Value += Game.instance.ui.rewardAds;
                })
                .AddTo(disposableAds2);
        }

        //показываем окно покупки
        game.rxPopupMoney.gameObject.SetActive(true);
    }
    /// <summary>
    /// t = 0 scrolls camo, anything else scrolls parts. The step is 5 / (childCount - 5) for camo;
    /// with 15 children that is 0.5 of the bar per click. The Scrollbar clamps the value to 0..1.
    /// </summary>
    public void btnLeft(int t)
    {
        game.ui.clickSnd.Play();
        if (t == 0)
        {
            scrollCamo.value -= 1.0f / (contentCamoTrans.childCount - 5) * 5;
        }
        else
        {
            // The parts list uses childCount - 6 instead of - 5.
            scrollPart.value -= 1.0f / (contentPartTrans.childCount - 6) * 5;
        }
    }
    public void btnRight(int t)
    {
        game.ui.clickSnd.Play();
        if (t == 0)
        {
            scrollCamo.value += 1.0f / (contentCamoTrans.childCount - 5) * 5;
        }
        else
        {
            scrollPart.value += 1.0f / (contentPartTrans.childCount - 6) * 5;
        }
    }
    /// <summary>
    /// The 0.01 and 0.99 margins disable an arrow once the bar is at that end.
    /// </summary>
    public void changeScroll(int t)
    {
        if (t == 1)
        {
            leftPartBtn.interactable = (scrollPart.value >= 0.01f);
            rightPartBtn.interactable = (scrollPart.value <= 0.99f);
        }
        else
        {
            leftCamoBtn.interactable = (scrollCamo.value >= 0.01f);
            rightCamoBtn.interactable = (scrollCamo.value <= 0.99f);
        }
    }
    /// <summary>
    /// num not in lockCamo selects the camo. With enough coins a purchase popup opens; confirming
    /// deducts costSkins and unlocks the camo without selecting it. Otherwise the shortfall popup
    /// with an ad offer opens.
    /// </summary>
    public void camoBtnClick(int num)
    {
        if (dataSave.weaponDataList[weaponNum].lockCamo.All(x => x != num))
        {
            dataSave.weaponDataList[weaponNum].skins = num;
            game.ui.clickCamoSnd.Play();
        }
        else if (Game.instance.COIN.Value >= game.ui.costSkins)
        {

            Game.instance.ui.clickSnd.Play();

            // Clearing first keeps a pending buy handler for another item from firing on the same
            // OK click.
            disposableAds.Clear();
            game.rxPopupMoney.okBtn2.gameObject.SetActive(true);
            game.rxPopupMoney.gameObject.SetActive(true);

            selectedCost = game.ui.costSkins;
            ShowPopup(0);
           
            game.rxPopupMoney.okBtn2
                .OnClickAsObservable()
                .Subscribe(_ =>
                {
                    Game.instance.COIN.Value -= game.ui.costSkins;
                    game.rxPopupMoney.gameObject.SetActive(false);

                    dataSave.weaponDataList[weaponNum].lockCamo.Remove(num);
                    ShowCamo();

                    game.ui.clickSnd.Play();

                }).AddTo(disposableAds);
        }
        else
        {
            game.rxPopupMoney.okBtn2.gameObject.SetActive(false);
            game.ui.clickSnd.Play();
            selectedCost = game.ui.costSkins;
            ShowPopup(2);
        }
        // Refreshes highlights, locks and weapon sprites whatever branch ran.
        ShowCamo();
    }

    /// <summary>
    /// Read by ShowPopup to build its message; set by the camo and part handlers just before they
    /// call it.
    /// </summary>
    private int selectedCost;

    //покраска
    private void ShowCamo()
    {
        for (int i = 0; i < camoItemList.Count; i++)
        {
            var a = camoItemList[i];
            // Exactly one camo is highlighted: the one whose index equals the saved skins value.
            a.selectedImage.enabled = dataSave.weaponDataList[weaponNum].skins == i;
            a.lockImage.enabled = dataSave.weaponDataList[weaponNum].lockCamo.Any(x => x == i);
            a.lockImage.transform.GetChild(0).gameObject.SetActive(dataSave.weaponDataList[weaponNum].lockCamo.Any(x => x == i));
            if (a.lockImage.GetComponentInChildren<Text>() != null)
            {
                a.lockImage.GetComponentInChildren<Text>().text = game.ui.costSkins.ToString();
            }
        }

        var camos = weapon.transform.GetComponentsInChildren<CamoItem>();

        foreach (var c in camos)
        {
            var sr = c.GetComponent<SpriteRenderer>();
            // Each CamoItem takes the sprite at the skins index, so every camo array needs more
            // entries than the highest skins value.
            sr.sprite = c.camo[dataSave.weaponDataList[weaponNum].skins];
        }
    }

    //показать список деталей
    public void partShowBtn()
    {
        game.ui.clickSnd.Play();
        // The list is rebuilt on each opening, which is also how unlocks made by purchases or ads
        // reach the buttons.
        creatItem();
        partPadTrans.gameObject.SetActive(true);
        downBtnPadObj.SetActive(false);
        leftBtnPadObj.SetActive(false);
    }
    public void camoShowBtn()
    {
        game.ui.clickSnd.Play();
        camoPadTrans.gameObject.SetActive(true);
        downBtnPadObj.SetActive(false);
        leftBtnPadObj.SetActive(false);
    }
    //закрыть список деталей
    public void backPartBtn()
    {
        game.ui.clickBackSnd.Play();
        // Resetting the scroll means the next opening starts at the left.
        scrollPart.value = 0;
        partPadTrans.gameObject.SetActive(false);
        downBtnPadObj.SetActive(true);
        leftBtnPadObj.SetActive(true);
    }
    public void backCamoBtn()
    {
        game.ui.clickBackSnd.Play();
        scrollCamo.value = 0;
        camoPadTrans.gameObject.SetActive(false);
        downBtnPadObj.SetActive(true);
        leftBtnPadObj.SetActive(true);
    }

    //создать все детали
    public void creatItem()
    {
        //уничтожаем все детали
        foreach (var a in itemList)
            Destroy(a.gameObject);

        itemList.Clear();

        //запоминаем скрол положение
        var scrollValue = scrollPart.value;

        //запихивание стартовых деталей в лист
        for (int i = 0; i < startSetPartList.Count; i++)
        {
            GameObject go = Instantiate(itemPrefab);
            go.transform.SetParent(partContentPadTrans);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.name = "Item_" + i;
            Item item = go.GetComponent<Item>();
            // partDictinary is indexed by namePart; a part missing from it throws here.
            item.itemBtn.image.sprite = game.db.partDictinary[startSetPartList[i].namePart].sprite;
            item.text.text = game.db.partDictinary[startSetPartList[i].namePart].name;

            item.itemBtn
                .OnClickAsObservable()
                .Subscribe(_ => {

                // A stock button unequips every part, and ShowProgress then hides them on the
                // weapon.
                dataSave.weaponDataList[weaponNum].equipPart.Clear();

                //выключаем все
                ShowProgress();

                game.ui.clickPartSnd.Play();
            })
            .AddTo(item);

            // Setting name on the component renames its GameObject, replacing "Item_" + i;
            // ShowProgress and selectedItemSprite find buttons by this name.
            item.name = "mod_stock";
            item.selectedImage.enabled = false;
            itemList.Add(item);
        }

        // запихивание выбираемых деталей в лист
        setPartList = new List<Weapon.SetPart>(weapon.partList);

        for (int i = 0; i < setPartList.Count; i++)
        {
            GameObject go = Instantiate(itemPrefab);
            go.transform.SetParent(partContentPadTrans);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.name = "Item_" + i;
            Item item = go.GetComponent<Item>();
            item.itemBtn.image.sprite = game.db.partDictinary[setPartList[i].namePart].sprite;
            item.text.text = game.db.partDictinary[setPartList[i].namePart].name;
            item.name = setPartList[i].namePart.ToString();
            itemList.Add(item);

            // isLock > 0 is a coin price, isLock < 0 an ad unlock, and 0 is free; either lock
            // holds only while the part name is still in lockPart.
            var isCoinLocked = (setPartList[i].isLock > 0 && dataSave.weaponDataList[weaponNum].lockPart.Any(x => x.Equals(setPartList[i].namePart.ToString())));
            var isAdsLocked = (setPartList[i].isLock < 0 && dataSave.weaponDataList[weaponNum].lockPart.Any(x => x.Equals(setPartList[i].namePart.ToString())));

            itemList[i + startSetPartList.Count].lockImage.enabled = isCoinLocked;
            itemList[i + startSetPartList.Count].lockAdsImage.enabled = isAdsLocked;
            
            itemList[i + startSetPartList.Count].lockImage.transform.GetChild(0).gameObject.SetActive(isCoinLocked);
            // The lock label shows isLock itself, for example 250 for a 250-coin part.
            itemList[i + startSetPartList.Count].lockImage.transform.GetChild(0).GetComponent<Text>().text = setPartList[i].isLock.ToString();

            // A copy is needed because the for loop variable is shared by all closures and would
            // hold setPartList.Count when a button is clicked.
            int partIndex = i;

            item.itemBtn
                .OnClickAsObservable()
                .Subscribe(_ => {

                //если кнопка активна
                if (setPartList[partIndex].isLock == 0 || !dataSave.weaponDataList[weaponNum].lockPart.Any(x => x.Equals(setPartList[partIndex].namePart.ToString())))
                {
                    addDataPart(setPartList[partIndex].namePart.ToString());
                    game.fireMode.CheckAny();
                    game.ui.clickPartSnd.Play();
                }

                //если покупка за монеты
                else if (setPartList[partIndex].isLock > 0)
                {
                    //если хватает денег
                    if (Game.instance.COIN.Value >= setPartList[partIndex].isLock)
                    {
                        disposableAds.Clear();
                        game.rxPopupMoney.okBtn2.gameObject.SetActive(true);
                        game.rxPopupMoney.gameObject.SetActive(true);

                        selectedCost = setPartList[partIndex].isLock;

                        ShowPopup(0);

                        game.rxPopupMoney.okBtn2
                            .OnClickAsObservable()
                            .Subscribe(__ =>
                        {
                            // The price is read again when OK is clicked; partShowBtn then
                            // rebuilds the list so the lock icon disappears.
                            Game.instance.COIN.Value -= setPartList[partIndex].isLock;
                            game.rxPopupMoney.gameObject.SetActive(false);

                            dataSave.weaponDataList[weaponNum].lockPart.Remove(setPartList[partIndex].namePart.ToString());
                            partShowBtn();

                            game.ui.clickSnd.Play();

                        }).AddTo(disposableAds);
                    }
                    else
                    {
                        game.rxPopupMoney.okBtn2.gameObject.SetActive(false);
                        game.ui.clickSnd.Play();
                        selectedCost = setPartList[partIndex].isLock;
                        ShowPopup(2);
                    }
                }

                //если за рекламу
                else if (setPartList[partIndex].isLock < 0)
                {
                    // Ad-locked parts are unlocked but not equipped after the popup succeeds.
                    VAdsPopup.Init(VAdsPopup.typeAds.CARSHOP_PART);
                    VAdsPopup.eventOk.Take(1).Subscribe(__ =>
                    {
                        dataSave.weaponDataList[weaponNum].lockPart.Remove(setPartList[partIndex].namePart.ToString());
                        partShowBtn();
                    }).AddTo(VAdsPopup.disPopup);
                }
            })
            .AddTo(item);

            item.selectedImage.enabled = false;

            if (setPartList[i].isLock > 0 && dataSave.weaponDataList[weaponNum].lockPart.Any(x => x.Equals(setPartList[i].namePart.ToString())))
            {
                selectedItemSprite(setPartList[i].namePart.ToString(), 0);
            }
        }

        scrollPart.value = scrollValue;

        // Final highlights come only from equipPart, matched by button name.
        foreach (var item in itemList)
            item
                .selectedImage.enabled = dataSave.weaponDataList[weaponNum]
                    .equipPart.Any(x => x.Equals(item.name));
    }

    //поставить деталь
    private void addDataPart(string name)
    {
        // Toggle: clicking an equipped part removes it. Otherwise any equipped part in the same
        // slot, or one that conflicts, is removed before the new one is added. Example: adding
        // "mod_grip_02" drops "mod_grip_01" because both have "grip" as their second segment.
        if (dataSave.weaponDataList[weaponNum].equipPart.Any(x => x == name))
        {
            dataSave.weaponDataList[weaponNum].equipPart.Remove(name);
        }
        else
        {
            // A copy is iterated because removing from the list being enumerated throws
            // InvalidOperationException.
            List<string> li = new List<string>(dataSave.weaponDataList[weaponNum].equipPart);
            foreach (var a in li)
            {
                //если деталь того же типа или конфликтует, то удаляем старую
                if (name.Split('_')[1] == a.Split('_')[1] || proverkaMod(name, a))
                {
                    dataSave.weaponDataList[weaponNum].equipPart.Remove(a);
                }
            }
            dataSave.weaponDataList[weaponNum].equipPart.Add(name);
        }

        ShowProgress();
    }

    //если детали конфликтуют
    private bool proverkaMod(string a, string b)
    {
        // Any grip conflicts with any launcher, in either argument order.
        if (a.Split('_')[1] == "grip" && b.Split('_')[1] == "launcher" || b.Split('_')[1] == "grip" && a.Split('_')[1] == "launcher")
        {
            return true;
        }
        // Any laser conflicts only with the exact part "mod_grip_04", for example "mod_laser_01".
        if (a.Split('_')[1] == "laser" && b == "mod_grip_04" || b.Split('_')[1] == "laser" && a == "mod_grip_04")
        {
            return true;
        }
        return false;
    }

    //включаем или выключаем деталь по имени
    public void setupPart(DataBase.partWeapon part, bool isActive = true)
    {
        // The object is found by the enum member's name anywhere under the weapon; if none is
        // found, nothing happens.
        GameObject partObj = VFindGameObject(weapon.transform, part.ToString());
        if (partObj) partObj.SetActive(isActive);
    }

    //находим детали по имени
    public GameObject VFindGameObject(Transform trans, string name)
    {
        // Depth-first search in child order that returns the first match, including deeper ones,
        // or null when nothing matches.
        GameObject go = null;
        int cnt = trans.childCount;
        for (int i = 0; i < cnt; ++i)
        {
            if (trans.GetChild(i).name == name) return trans.GetChild(i).gameObject;
            if (trans.GetChild(i).childCount > 0)
            {
                go = VFindGameObject(trans.GetChild(i), name);
                if (go) return go;
            }
        }
        return go;
    }

    //показываем выделение детали
    private void selectedItemSprite(string name, int mode = -1)
    {
        if (itemList.Count == 0)
            return;

        var s = itemList.FirstOrDefault(x => x.name.Equals(name));

        if (!s)
            return;

        // Any negative mode clears the highlight, and buttons named "mod_stock" are never
        // highlighted.
        s.selectedImage.enabled = mode >= 0 && name != "mod_stock";
    }

    //выключаем все детали и выделение
    public void hideAllParts()
    {
        foreach (var a in itemList)
            a.selectedImage.enabled = false;

        // Every part the weapon can carry is turned off, so ShowProgress can turn on only the
        // equipped ones.
        for (int i = 0; i < weapon.partList.Count; i++)
        {
            setupPart(weapon.partList[i].namePart, false);
        }
    }

    //показываем что было выбрано
    public void ShowProgress()
    {
        // Everything is cleared first, so parts removed from equipPart disappear from the weapon.
        hideAllParts();
        ShowCamo();

        if (dataSave.weaponDataList[weaponNum].equipPart.Count > 0)
        {
            foreach (var a in dataSave.weaponDataList[weaponNum].equipPart)
            {
                // stringToPart throws if a saved name is not a partWeapon member.
                setupPart(stringToPart(a), true);
                var b = itemList.FirstOrDefault(x => x.name == a);
                if(b)
                    b.selectedImage.enabled = true;
            }
        }
    }

    //создание и сохранение данных при первом запуске
    public DataSave FirstLaunchProgress()
    {
        DataSave ds = new DataSave();
        ds.weaponDataList = new List<DataWeapon>();

        //импортируем монеты
        int result = 0;
        // Coins are imported from the "money" preference only when it parses as an integer;
        // otherwise the coin value is left as it is.
        if (int.TryParse(game.preferences.getPreferences("money"), out result))
        {
            PlayerPrefs.SetInt("coin", result);
            game.COIN.Value = result;
        }

        //создание данных
        for (int i = 0; i < game.weaponList.Count; i++)
        {
            List<string> lockPart = new List<string>();
            foreach (var a in game.weaponList[i].partList)
            {
                // lockPart collects every part with a nonzero isLock, that is, each part that
                // starts locked.
                if (a.isLock != 0)
                    lockPart.Add(a.namePart.ToString());
            }

            List<int> lockCamo = new List<int>();
            // Camo index j starts locked exactly when lockCamoList[j] is true.
            for(int j = 0; j < game.weaponList[i].lockCamoList.Count; j++) {
                if(game.weaponList[i].lockCamoList[j])
                    lockCamo.Add(j);
            }

            // Each weapon starts with no equipped parts, plus its lock lists built above.
            ds.weaponDataList.Add(new DataWeapon(0, new List<string>(), lockPart, lockCamo));
        }
        ds.version = 1;

        PlayerPrefsSerializer.Save("data", ds);

        return ds;
    }

    //загрузка данных
    public DataSave LoadProgress()
    {
        DataSave ds = (DataSave)PlayerPrefsSerializer.Load("data");

        // Weapons added after the save was written get fresh entries; saved entries are kept as
        // they are, even if there are more of them than weapons.
        if (ds.weaponDataList.Count < game.weaponList.Count)
        {
            //дополняем данные для новых пушек
            for (int i = ds.weaponDataList.Count; i < game.weaponList.Count; i++)
            {
                List<string> lockPart = new List<string>();
                foreach (var a in game.weaponList[i].partList)
                {
                    if (a.isLock != 0)
                        lockPart.Add(a.namePart.ToString());
                }

                List<int> lockCamo = new List<int>();
                for (int j = 0; j < game.weaponList[i].lockCamoList.Count; j++)
                {
                    if (game.weaponList[i].lockCamoList[j])
                        lockCamo.Add(j);
                }

                ds.weaponDataList.Add(new DataWeapon(0, new List<string>(), lockPart, lockCamo));
            }

            PlayerPrefsSerializer.Save("data", ds);
        }

        // The data is read back from PlayerPrefs whether or not padding happened, so the result is
        // always a freshly loaded object.
        return (DataSave)PlayerPrefsSerializer.Load("data");
    }

    public void SaveProgress(DataSave ds)
    {
        // Saves whatever dataSave currently holds under the same "data" key that LoadProgress
        // reads.
        PlayerPrefsSerializer.Save("data", ds);
    }

    private void OnApplicationPause()
    {
        SaveProgress(dataSave);
    }

    private void OnApplicationQuit()
    {
        SaveProgress(dataSave);
    }

    public DataBase.partWeapon stringToPart(string nm)
    {
        // Enum.Parse throws ArgumentException when the name is not a partWeapon member.
        return (DataBase.partWeapon)Enum.Parse(typeof(DataBase.partWeapon), nm);
    }
}
