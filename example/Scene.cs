/*
 * Builds in code the whole tree the game starts from. A Game root carries the game, UI, data and
 * preference components, a Sounds root holds named audio sources, a Gun root holds six weapons, a
 * Canvas holds the menu, choose and game screens and the popups, and an inactive root holds the
 * item prefab. Small factories create each object under its parent and return the component the
 * caller needs, and those references go into UI, Game and BuildMode fields as the tree grows.
 * Button handlers are hooked with AddListener here, and loop indices are copied before a lambda
 * captures them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What the scene file would hold: the objects, their components, the inspector values and the
/// button wiring. Sprites are blank placeholders, but for the play button's shape mask.
/// </summary>
public static class Scene {
  /// <summary>
  /// The parent is set before the active flag, so an object made with active=false is inactive from
  /// creation; a null parent makes a root.
  /// </summary>
  static GameObject Make(string name, Transform parent, bool active = true) {
    GameObject go = new GameObject(name);
    go.transform.SetParent(parent);
    go.SetActive(active);
    return go;
  }

  static Text Label(string name, Transform parent, string text) {
    Text t = Make(name, parent).AddComponent<Text>();
    t.text = text;
    return t;
  }

  /// <summary>
  /// Every button carries an Image next to its Button. A listener is added only when onClick is
  /// given, so a button built without one, such as the money popup's buy button, gets no handler
  /// here.
  /// </summary>
  static Button Btn(string name, Transform parent, UnityAction onClick = null) {
    GameObject go = Make(name, parent);
    go.AddComponent<Image>();
    Button b = go.AddComponent<Button>();
    if (onClick != null) {
      b.onClick.AddListener(onClick);
    }
    return b;
  }

  static Image Img(string name, Transform parent, bool active = true) {
    return Make(name, parent, active).AddComponent<Image>();
  }

  static Sprite[] Sprites(params string[] names) {
    return names.Select(n => Sprite.Create(n)).ToArray();
  }

  /// <summary>An item as the part list and the camo panel show it.</summary>
  static Item MakeItem(string name, Transform parent) {
    Button b = Btn(name, parent);
    Item item = b.gameObject.AddComponent<Item>();
    item.itemBtn = b;
    item.text = Label("text", b.transform, "");
    item.selectedImage = Img("selected", b.transform);
    item.lockImage = Img("lock", b.transform);
    // Both lock badges start disabled and the price label under the lock image starts inactive, so
    // a new item shows as unlocked with its selected image on.
    item.lockImage.enabled = false;
    Label("price", item.lockImage.transform, "").gameObject.SetActive(false);
    item.lockAdsImage = Img("lockAds", b.transform);
    item.lockAdsImage.enabled = false;
    return item;
  }

  static AudioSource Sound(string name, Transform parent) {
    return Make(name, parent).AddComponent<AudioSource>();
  }

  static Scrollbar Scroll(string name, Transform parent, UnityAction<float> onChange) {
    Scrollbar s = Make(name, parent).AddComponent<Scrollbar>();
    s.onValueChanged.AddListener(onChange);
    return s;
  }

  static CanvasGroup Screen(string name, Transform parent, bool active) {
    return Make(name, parent, active).AddComponent<CanvasGroup>();
  }

  /// <summary>
  /// Popups start inactive, and object names take the prefix "money" or "popup", as in moneyYes and
  /// popupNo. Only the money variant gets the second message, the buy button and its YES text.
  /// </summary>
  static RxPopup Popup(string name, Transform parent, bool money) {
    RxPopup p = Make(name, parent, false).AddComponent<RxPopup>();
    string prefix = money ? "money" : "popup";
    p.messageText = Label("message", p.transform, money ? "" : "Open new weapon for viewing ads?");
    if (money) {
      p.message2Text = Label("message2", p.transform, "");
      p.okBtn2 = Btn("moneyBuy", p.transform);
      p.yesText2 = Label("buyText", p.okBtn2.transform, "YES");
    }
    p.yesText = Label("yesText", Btn(prefix + "Yes", p.transform, p.OnYesPopupButton).transform, "YES");
    p.noText = Label("noText", Btn(prefix + "No", p.transform, p.OnClosePopupButton).transform, "NO");
    return p;
  }

  public static void Build() {
    Game game = Make("Game", null).AddComponent<Game>();
    UI ui = game.gameObject.AddComponent<UI>();
    game.gameObject.AddComponent<Share>();
    game.ui = ui;
    game.db = game.gameObject.AddComponent<DataBase>();
    game.preferences = game.gameObject.AddComponent<VSharedPreferences>();
    game.camera = Make("Main Camera", null).AddComponent<Camera>();
    // This list has six entries, and both the weapon loop and the choose-page loop below run
    // openItemList.Count times, so its length sets how many weapons and choose buttons exist.
    game.openItemList = new List<int> { 0, -1, 300, -1, 500, 1000 };
    ui.urlMoreGames = "https://example.com/more-games";
    ui.iOSUrlMoreGames = "https://example.com/more-games-ios";
    ui.urlPolicy = "https://example.com/policy";
    ui.rewardAds = 150;
    ui.costSkins = 200;

    foreach (DataBase.partWeapon p in Enum.GetValues(typeof(DataBase.partWeapon))) {
      string[] n = p.ToString().Split('_');
      // The display name is the second and third parts of the enum name, so mod_grip_02 gives
      // "grip 02"; the sprite takes the whole enum name.
      game.db.partList.Add(new DataBase.Part { namePart = p, name = n[1] + " " + n[2], sprite = Sprite.Create(p.ToString()) });
    }

    Transform sounds = Make("Sounds", null).transform;
    ui.clickSnd = Sound("click", sounds);
    ui.clickPartSnd = Sound("click_part", sounds);
    ui.clickCamoSnd = Sound("click_camo", sounds);
    ui.clickWeaponSnd = Sound("click_weapon", sounds);
    ui.clickBackSnd = Sound("click_back", sounds);
    ui.clickLaserSnd = Sound("click_laser", sounds);
    // VSound.Click plays the tap source by this name, and menu_slowmo_01 is the name that the slow
    // button's sound list below refers to.
    Sound(VSound.TAP_CLIP_NAME, sounds);
    Sound("menu_slowmo_01", sounds);

    // The weapons: a parent each under the gun, with parts, a magazine and camo-painted pieces.
    Transform gun = Make("Gun", null).transform;
    Sprite[] camoSprites = Sprites("camo_0", "camo_1", "camo_2", "camo_3", "camo_4", "camo_5", "camo_6", "camo_7");
    // These are lock values for parts 1 to 9 in the Weapon.SetPart convention: 0 is free, a
    // positive value is a coin price and a negative one means an ad. So mod_grip_02 costs 100,
    // mod_grip_03 needs an ad and mod_scope_01 costs 250.
    int[] partLocks = { 0, 100, -1, 0, 0, 0, 250, 0, -1 };
    game.weaponList = new List<Weapon>();
    for (int i = 0; i < game.openItemList.Count; i++) {
      // Each weapon is Gun/weaponI/WeaponI: the outer object starts inactive and the Weapon
      // component sits on its active child.
      Weapon w = Make("Weapon" + i, Make("weapon" + i, gun, false).transform).AddComponent<Weapon>();
      w.magTrans = Make("mag", w.transform).transform;
      for (int j = 0; j < partLocks.Length; j++) {
        // Using j+1 skips mod_stock_01, value 0, which appears only in startSetPartList below.
        DataBase.partWeapon part = (DataBase.partWeapon)(j + 1);
        w.partList.Add(new Weapon.SetPart { namePart = part, isLock = partLocks[j] });
        Make(part.ToString(), w.transform, false);
      }
      foreach (string piece in new[] { "body", "barrel" }) {
        GameObject go = Make(piece, w.transform);
        go.AddComponent<SpriteRenderer>();
        // Each piece's CamoItem gets eight sprites named after the piece and the camo, such as
        // barrel_camo_3, in camo order.
        go.AddComponent<CamoItem>().camo = camoSprites.Select(s => Sprite.Create(piece + "_" + s.name)).ToArray();
      }
      w.lockCamoList = camoSprites.Select((s, k) => k >= 3).ToList();
      game.weaponList.Add(w);
    }

    Transform canvas = Make("Canvas", null).transform;
    canvas.gameObject.AddComponent<Canvas>();

    // Menu
    ui.menuCanvasGroup = Screen("menu", canvas, true);
    Transform menu = ui.menuCanvasGroup.transform;
    // The logo goes from y 200 to y 600 and from white to clear, with a 0.5 delay; logoGun below
    // turns to 90 on z and scales to zero, with a delay of 1.
    LogoAnimationItem logo = Img("logo", menu).gameObject.AddComponent<LogoAnimationItem>();
    logo.image = logo.GetComponent<Image>();
    (logo.startPos, logo.endPos, logo.startScale, logo.endScale) = (new Vector3(0, 200, 0), new Vector3(0, 600, 0), Vector3.one, Vector3.one);
    (logo.startColor, logo.endColor, logo.timeDelay) = (Color.white, Color.clear, 0.5f);
    LogoAnimationItem logoGun = Make("logoGun", menu).AddComponent<LogoAnimationItem>();
    (logoGun.stratRot, logoGun.endRot, logoGun.startScale, logoGun.endScale, logoGun.timeDelay) = (Vector3.zero, new Vector3(0, 0, 90), Vector3.one, Vector3.zero, 1f);
    Img("smoke", menu).gameObject.AddComponent<SmokeMove>();
    Text hint = Label("hint", menu, "Build your weapon and shoot");
    hint.gameObject.AddComponent<LocalizeText>().text_ru = "Собери оружиеNEWLINEи стреляй";

    Button play = Btn("play", menu, ui.btnPlay);
    // A 3-by-1 texture with only its middle pixel set white becomes the play button's sprite; the
    // button is sized 300 by 100 and gets a CustomShapeButton.
    Texture2D mask = new Texture2D(3, 1) { name = "play_mask" };
    mask.SetPixel(1, 0, Color.white);
    play.image.sprite = Sprite.Create("play_shape", mask);
    play.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 100);
    play.gameObject.AddComponent<CustomShapeButton>();
    ui.playText = Label("playText", play.transform, "PLAY NOW");
    ui.moreGamesText = Label("moreGamesText", Btn("moreGames", menu, ui.btnMoreGames).transform, "MORE GAMES");
    ui.policyText = Label("policyText", Btn("policy", menu, ui.btnPolicy).transform, "Privacy Policy");
    foreach (VButtonSwitch.ButtonType type in Enum.GetValues(typeof(VButtonSwitch.ButtonType))) {
      VButtonSwitch sw = Btn(type.ToString(), menu).gameObject.AddComponent<VButtonSwitch>();
      sw.type = type;
      sw.spriteList = Sprites(type + "_off", type + "_on").ToList();
    }

    // Choose screen: a page per weapon, each lock button with its ad badge (child 0) and price
    // badge (child 1).
    ui.chooseCanvasGroup = Screen("choose", canvas, false);
    Transform choose = ui.chooseCanvasGroup.transform;
    ui.coinText = Label("coins", choose, "0");
    Btn("ads", choose, ui.btnAds);
    ui.mainPageRect = Make("pages", choose).GetComponent<RectTransform>();
    for (int i = 0; i < game.openItemList.Count; i++) {
      // num is a fresh copy on each pass; a lambda capturing i itself would see its final value,
      // 6, on every button.
      int num = i;
      Button b = Btn("choose" + i, ui.mainPageRect, () => ui.btnChoose(num));
      Img("adLock", b.transform);
      Label("price", Img("priceLock", b.transform).transform, "");
      ui.lockBtnList.Add(b);
    }
    ui.leftBtn = Btn("left", choose, ui.btnLeft);
    // Left arrows start not interactable, here and for both pads below, while right arrows stay
    // on.
    ui.leftBtn.interactable = false;
    ui.rightBtn = Btn("right", choose, ui.btnRight);
    Btn("back2", choose, ui.btnBack2);

    // Game screen: build mode and fire mode panels.
    ui.gameCanvasGroup = Screen("game", canvas, false);
    Transform gameScreen = ui.gameCanvasGroup.transform;
    Btn("back", gameScreen, ui.btnBack);
    Btn("changeMode", gameScreen, ui.btnChangeMode);
    Btn("share", gameScreen, ui.btnShare);
    Img("touchPad", gameScreen).gameObject.AddComponent<TouchPad>();

    BuildMode build = Make("buildMode", gameScreen, false).AddComponent<BuildMode>();
    game.buildMode = build;
    build.game = game;
    build.gunTrans = gun;
    build.coinText = Label("buildCoins", build.transform, "0");
    Btn("addCoins", build.transform, () => build.ShowPopup(1));
    build.downBtnPadObj = Make("downPad", build.transform);
    Btn("parts", build.downBtnPadObj.transform, build.partShowBtn);
    Btn("camo", build.downBtnPadObj.transform, build.camoShowBtn);
    build.leftBtnPadObj = Make("leftPad", build.transform);
    VButton flip = Img("flip", build.leftBtnPadObj.transform).gameObject.AddComponent<VButton>();
    (flip.nameObject, flip.isAutoChangeState, flip.sprites) = ("flip", true, Sprites("flip_0", "flip_1").ToList());
    flip.soundNames.AddRange(new[] { "", "" });
    VButton slow = Img("slow", build.leftBtnPadObj.transform).gameObject.AddComponent<VButton>();
    (slow.nameObject, slow.sprites) = ("slow", Sprites("slow_0", "slow_1").ToList());
    slow.soundNames.AddRange(new[] { "menu_slowmo_01", "menu_slowmo_01", "-" });
    Img("lock", slow.transform);

    build.partPadTrans = Make("partPad", build.transform, false).transform;
    // The part pad's content is stored in two BuildMode fields that point to the same transform.
    build.partContentPadTrans = build.contentPartTrans = Make("partContent", build.partPadTrans).transform;
    // Pad arrows and scrollbars pass 1 for the part pad and 0 for the camo pad; the scrollbar's
    // new value is dropped, and only the pad index reaches changeScroll.
    build.leftPartBtn = Btn("partLeft", build.partPadTrans, () => build.btnLeft(1));
    build.leftPartBtn.interactable = false;
    build.rightPartBtn = Btn("partRight", build.partPadTrans, () => build.btnRight(1));
    build.scrollPart = Scroll("partScroll", build.partPadTrans, v => build.changeScroll(1));
    Btn("partBack", build.partPadTrans, build.backPartBtn);
    build.startSetPartList.Add(new Weapon.SetPart { namePart = DataBase.partWeapon.mod_stock_01 });

    build.camoPadTrans = Make("camoPad", build.transform, false).transform;
    build.contentCamoTrans = Make("camoContent", build.camoPadTrans).transform;
    for (int i = 0; i < camoSprites.Length; i++) {
      int num = i;
      Item item = MakeItem("camo" + i, build.contentCamoTrans);
      item.itemBtn.onClick.AddListener(() => build.camoBtnClick(num));
      item.itemBtn.image.sprite = camoSprites[i];
      build.camoItemList.Add(item);
    }
    build.leftCamoBtn = Btn("camoLeft", build.camoPadTrans, () => build.btnLeft(0));
    build.leftCamoBtn.interactable = false;
    build.rightCamoBtn = Btn("camoRight", build.camoPadTrans, () => build.btnRight(0));
    build.scrollCamo = Scroll("camoScroll", build.camoPadTrans, v => build.changeScroll(0));
    Btn("camoBack", build.camoPadTrans, build.backCamoBtn);

    game.fireMode = Make("fireMode", gameScreen, false).AddComponent<FireMode>();
    Label("fireHint", game.fireMode.transform, "FIRE MODE");

    // Popups
    game.rxPopup = Popup("rxPopup", canvas, false);
    // There are two popup variants: rxPopup with the fixed ad question, and rxPopupMoney with the
    // extra money controls and an empty message.
    game.rxPopupMoney = Popup("rxPopupMoney", canvas, true);
    VAdsPopup ads = Make("adsPopup", canvas, false).AddComponent<VAdsPopup>();
    ads.messageText = Label("adsMessage", ads.transform, "");
    Btn("adsYes", ads.transform, ads.btnYes);
    Btn("adsNo", ads.transform, ads.btnNo);

    // The item prefab, kept out of the scene under an inactive root.
    build.itemPrefab = MakeItem("Item", Make("Prefabs", null, false).transform).gameObject;
  }
}
