/*
 * Plays the game through Session to check sharing, the sound, camera and vibration switches, the
 * order in which Escape closes things, and the menu's logo animation and shaped play button. Each
 * test reads snapshots from its show commands and messages from the process's standard error log.
 */
using Xunit;

/// <summary>Share, switches, the Escape order and the decorations.</summary>
public class ScreenTests {
  const string ToBuild = "click play;wait 1;click choose0;wait 1;";

  [Fact]
  public void ShareHidesTheGameUiForTwoFramesAndSendsTheLocalizedText() {
    // Two shows in a row give two frames: the game UI is fully transparent in the first and
    // visible again in the second.
    Session s = new Session().Play(ToBuild + "click share;show;show");
    Assert.Equal("game alpha=0.00", s.Obj(0, "game").Split('\n')[0]);
    Assert.Equal("game", s.Obj(1, "game").Split('\n')[0]);
    // The pattern accepts any app text and any numbered image name in the shared message.
    Assert.Matches(@"Share: Create weapons and shoot! In app .+ #jalsazo URL \[img_\d+\]", s.log);
    Assert.Contains("Share: Собирай оружие и стреляй!", new Session().Play(ToBuild + "click share", russian: true).log);
  }

  [Fact]
  public void SwitchesMuteEverySoundAndToggleTheirPreferenceForGood() {
    // sound and camera are clicked once each, and vibro is clicked twice, so its pref ends at 1.
    Session s = new Session().Play("click sound;click camera;show;click vibro;click vibro");
    Assert.Equal("sound sprite=sound_off", s.Obj(0, "sound"));
    Assert.Equal("click [muted]", s.Obj(0, "click"));
    Assert.Equal("menu_slowmo_01 [muted]", s.Obj(0, "menu_slowmo_01"));
    Assert.Equal("camera sprite=camera_off", s.Obj(0, "camera"));
    Assert.Contains("Sound tap", s.log);
    Assert.Equal("0", s.Prefs["soundEnabled"]);
    Assert.Equal("0", s.Prefs["cameraEnabled"]);
    Assert.Equal("1", s.Prefs["vibrationEnabled"]);
    // A later Play in the same folder reads the saved soundEnabled value of 0, so the tap sound
    // starts muted.
    s.Play("show");
    Assert.Equal("tap [muted]", s.Obj(0, "tap"));
    Assert.Equal("light sprite=light_on", s.Obj(0, "light"));
  }

  [Fact]
  public void EscapeClosesAnOpenPopupBeforeItChangesScreens() {
    // In the first run, one Escape closes the choose popup and the next one leaves choose. In the
    // second run, Escape closes the money popup before a further Escape leaves the game screen.
    Session s = new Session().Play("click play;wait 1;click choose1;key Escape;wait 1;show;key Escape;wait 1;show;"
      + "click play;wait 1;click choose0;wait 1;click addCoins;key Escape;wait 1;show;key Escape;wait 1;show");
    Assert.Null(s.Obj(0, "rxPopup"));
    Assert.NotNull(s.Obj(0, "choose"));
    Assert.NotNull(s.Obj(1, "menu"));
    Assert.Null(s.Obj(2, "rxPopupMoney"));
    Assert.NotNull(s.Obj(2, "game"));
    Assert.NotNull(s.Obj(3, "menu"));
    Assert.Null(s.Obj(3, "game"));
  }

  [Fact]
  public void LogoSmokeAndTheShapedPlayButton() {
    // A click at 120 0 falls outside the button's shape and is refused, so the menu stays. A click
    // at -40 10 lands on the shape and opens choose.
    Session s = new Session().Play("show;wait 2;show;click play 120 0;show;click play -40 10;show");
    Assert.Equal("logo color=(0.0, 0.0, 0.0, 0.0) pos=(0.0, 600.0, 0.0)", s.Obj(0, "logo"));
    Assert.Equal("logoGun rot=(0.0, 0.0, 90.0) scale=(0.0, 0.0, 0.0)", s.Obj(0, "logoGun"));
    Assert.Equal("logo pos=(0.0, 200.0, 0.0)", s.Obj(1, "logo"));
    Assert.Equal("logoGun", s.Obj(1, "logoGun"));
    Assert.StartsWith("smoke pos=(-6", s.Obj(1, "smoke"));
    Assert.Contains("refused by its shape", s.log);
    Assert.NotNull(s.Obj(2, "menu"));
    Assert.Null(s.Obj(2, "choose"));
    Assert.NotNull(s.Obj(3, "choose"));
  }
}
