/*
 * Drives the game as a separate process through Session, reaching the build screen first with
 * ToBuild and then checking the printed snapshots, the log and the saved prefs for parts, camo,
 * flip, slow motion, mode swaps and turning the gun. Each test starts from a fresh Session folder,
 * so coins come only from the prefs text given to its constructor. Obj(i, name) reads snapshot i,
 * counted in the order of the show commands.
 */
using Xunit;

/// <summary>Parts, camo, flip, slow motion, modes and saving, turning the gun.</summary>
public class BuildTests {
  /// <summary>
  /// Each wait 1 lets a screen change finish before the next click, and choose0 picks the first
  /// weapon, which needs neither coins nor an ad.
  /// </summary>
  const string ToBuild = "click play;wait 1;click choose0;wait 1;";
  const string Parts = ToBuild + "click parts;";

  [Fact]
  public void PartsListStartsWithTheStockItemShowsLocksAndFitsAndUnfitsParts() {
    // Item_0#2 is clicked twice, so the same part is fitted and then taken off again; it is the
    // object Obj reads with nth 2.
    Session s = new Session().Play(Parts + "show;click Item_0#2;show;click Item_0#2;show");
    // Split with a count of 2 drops the partContent line itself, so StartsWith checks its first
    // child, the stock item.
    Assert.StartsWith("Item_0 sprite=mod_stock_01\ntext \"stock 01\"", s.Obj(0, "partContent").Split('\n', 2)[1]);
    Assert.Contains("price \"100\"", s.Obj(0, "Item_1"));
    // A newline is appended so that lockAds matches only as a whole line with no [hidden] marker,
    // even when it is the last child.
    Assert.Contains("lockAds\n", s.Obj(0, "Item_2") + "\n");
    Assert.Contains("mod_grip_01", s.Obj(1, "Weapon0"));
    Assert.Contains("selected\n", s.Obj(1, "Item_0", 2));
    Assert.DoesNotContain("mod_grip_01", s.Obj(2, "Weapon0"));
  }

  [Fact]
  public void SameTypeReplacesGripAndLauncherClashLaserAndGrip04ClashAndStockTakesAllOff() {
    // Item_0#2 grip_01, Item_3 grip_04, Item_4 laser, Item_5 launcher, Item_7 scope_02, Item_0 stock.
    Session s = new Session().Play(Parts + "click Item_0#2;click Item_3;show;click Item_5;show;click Item_4;click Item_3;show;"
      + "click Item_0#2;click Item_4;click Item_7;show;click Item_0;show");
    Assert.DoesNotContain("mod_grip_01", s.Obj(0, "Weapon0"));
    Assert.Contains("mod_grip_04", s.Obj(0, "Weapon0"));
    Assert.DoesNotContain("mod_grip_04", s.Obj(1, "Weapon0"));
    Assert.Contains("mod_launcher_01", s.Obj(1, "Weapon0"));
    Assert.Contains("mod_grip_04", s.Obj(2, "Weapon0"));
    Assert.DoesNotContain("mod_laser_01", s.Obj(2, "Weapon0"));
    Assert.DoesNotContain("mod_launcher_01", s.Obj(2, "Weapon0"));
    Assert.Contains("mod_grip_01\nmod_laser_01\nmod_scope_02", s.Obj(3, "Weapon0"));
    Assert.DoesNotContain("mod_", s.Obj(4, "Weapon0"));
  }

  [Fact]
  public void CoinLockedPartIsBoughtOrOffersAnAdAndAnAdLockedPartOpensByAd() {
    // rich starts with 1000 coins, so buying Item_1 for 100 leaves 900, and that balance also
    // reaches the saved coin pref.
    Session rich = new Session("coin=1000\n").Play(Parts + "click Item_1;show;click moneyBuy;click Item_2;show;click adsYes;show");
    Assert.Contains("\"Buy the selected item?\"", rich.Obj(0, "message2"));
    Assert.Equal("buildCoins \"900\"", rich.Obj(1, "buildCoins"));
    Assert.Contains("lock [hidden]", rich.Obj(1, "Item_1"));
    Assert.Contains("\"Open new element for viewing ads?\"", rich.Obj(1, "adsMessage"));
    Assert.Contains("lockAds [hidden]", rich.Obj(2, "Item_2"));
    Assert.Equal("900", rich.Prefs["coin"]);

    // poor starts with no coins. With ad Skipped before moneyYes the balance stays 0, and with ad
    // Finished the click pays 150, which is still under the 250 price, so Item_6 stays priced.
    Session poor = new Session().Play(Parts + "click Item_6;ad Skipped;click moneyYes;show;ad Finished;click moneyYes;show");
    Assert.Equal("buildCoins \"0\"", poor.Obj(0, "buildCoins"));
    Assert.Contains("\"To buy an item, there is not enough 250.\\nView ads and get 150 coins?\"", poor.Obj(0, "message2"));
    Assert.Null(poor.Obj(0, "moneyBuy"));
    Assert.Equal("buildCoins \"150\"", poor.Obj(1, "buildCoins"));
    Assert.Null(poor.Obj(1, "rxPopupMoney"));
    Assert.Contains("price \"250\"", poor.Obj(1, "Item_6"));

    // addCoins opens the same money popup straight from the build screen, and a skipped ad leaves
    // it open with no coins.
    Session skipped = new Session().Play(ToBuild + "click addCoins;ad Skipped;click moneyYes;show");
    Assert.Equal("buildCoins \"0\"", skipped.Obj(0, "buildCoins"));
    Assert.NotNull(skipped.Obj(0, "rxPopupMoney"));
  }

  [Fact]
  public void ArrowsScrollThePartsAndBackClosesTheList() {
    // One right click reaches the end of the list, so the scroll value hits 1.00 and the right
    // arrow turns off while the left one stays on.
    Session s = new Session().Play(Parts + "click partRight;show;click partLeft;click partBack;show");
    Assert.Equal("partScroll value=1.00", s.Obj(0, "partScroll"));
    Assert.Equal("partRight [off]", s.Obj(0, "partRight"));
    Assert.Equal("partLeft", s.Obj(0, "partLeft"));
    Assert.Null(s.Obj(1, "partPad"));
    Assert.NotNull(s.Obj(1, "downPad"));
  }

  [Fact]
  public void AFreeCamoPaintsEveryPieceAndALockedOneIsBoughtOrOffersAnAd() {
    // camo3 costs 200, so 1000 coins become 800 after moneyBuy. camoRight then moves the scroll to
    // 1.00, and camoBack closes camoPad.
    Session rich = new Session("coin=1000\n").Play(ToBuild + "click camo;click camo1;show;click camo3;click moneyBuy;click camoRight;show;click camoBack;show");
    Assert.Contains("body sprite=body_camo_1\nbarrel sprite=barrel_camo_1", rich.Obj(0, "Weapon0"));
    Assert.Contains("selected\n", rich.Obj(0, "camo1"));
    Assert.Contains("price \"200\"", rich.Obj(0, "camo3"));
    Assert.Contains("lock [hidden]", rich.Obj(1, "camo3"));
    Assert.Equal("buildCoins \"800\"", rich.Obj(1, "buildCoins"));
    Assert.Equal("camoScroll value=1.00", rich.Obj(1, "camoScroll"));
    Assert.Null(rich.Obj(2, "camoPad"));

    // With no coins moneyBuy is absent, and moneyYes earns 150 from an ad, still under 200, so the
    // body keeps camo_0.
    Session poor = new Session().Play(ToBuild + "click camo;click camo3;show;click moneyYes;show");
    Assert.Null(poor.Obj(0, "moneyBuy"));
    Assert.Equal("buildCoins \"150\"", poor.Obj(1, "buildCoins"));
    Assert.Contains("body sprite=body_camo_0", poor.Obj(1, "Weapon0"));
  }

  [Fact]
  public void FlipTurnsTheGunAndSlowMotionUnlocksByAdThenToggles() {
    // One flip turns the gun 180 degrees about Y, and a second flip clears the rotation. Each
    // shows entry starts with the time scale: 0 while the slow-motion ad popup is open, 0.3 once
    // it is unlocked, and 1 after the toggle.
    Session s = new Session().Play(ToBuild + "click flip;wait 1;show;click flip;wait 1;click slow;show;click adsYes;show;click slow;show");
    Assert.Equal("Gun rot=(0.0, 180.0, 0.0)", s.Obj(0, "Gun").Split('\n')[0]);
    Assert.Equal("Gun", s.Obj(1, "Gun").Split('\n')[0]);
    Assert.StartsWith("0\n", s.shows[1]);
    Assert.Contains("\"Open slow motion for viewing ads?\"", s.Obj(1, "adsMessage"));
    Assert.Contains("lock", s.Obj(1, "slow"));
    Assert.StartsWith("0.3\n", s.shows[2]);
    Assert.Equal("click pitch=0.3", s.Obj(2, "click"));
    Assert.Equal("tap", s.Obj(2, "tap"));
    Assert.Equal("menu_slowmo_01", s.Obj(2, "menu_slowmo_01"));
    Assert.Equal("slow sprite=slow_1", s.Obj(2, "slow"));
    Assert.StartsWith("1\n", s.shows[3]);
    Assert.Equal("click", s.Obj(3, "click"));
    Assert.Equal("1", s.Prefs["slow_open"]);
  }

  [Fact]
  public void ModesSwapAndBackToTheMenuKeepsPartsCamoAndCoinsOverARestart() {
    // The first changeMode swaps buildMode for fireMode and the second swaps them back. Then a
    // laser, the bought Item_1 and camo2 are fitted before back returns to the menu.
    Session s = new Session("coin=1000\n").Play(ToBuild + "click changeMode;wait 1;show;click changeMode;wait 1;show;"
      + "click parts;click Item_4;click Item_1;click moneyBuy;click partBack;click camo;click camo2;click camoBack;click back;wait 1;show");
    Assert.Null(s.Obj(0, "buildMode"));
    Assert.NotNull(s.Obj(0, "fireMode"));
    Assert.NotNull(s.Obj(1, "buildMode"));
    Assert.Null(s.Obj(1, "fireMode"));
    Assert.NotNull(s.Obj(2, "menu"));
    // A second Play starts a new process in the same folder, so anything fitted here must come
    // from the saved prefs. shows now holds only this run, which is why index 0 is used.
    s.Play("click play;wait 1;click choose0;wait 1;click parts;show");
    Assert.Contains("mod_laser_01\nbody sprite=body_camo_2", s.Obj(0, "Weapon0"));
    Assert.Contains("lock [hidden]", s.Obj(0, "Item_1"));
    Assert.Equal("buildCoins \"900\"", s.Obj(0, "buildCoins"));
  }

  [Fact]
  public void ADragOnTheTouchPadTurnsTheChosenWeapon() {
    // A 10-unit horizontal drag turns only the chosen weapon, Weapon0, and only about the Y axis.
    Session s = new Session().Play(ToBuild + "drag touchPad 10 0;show");
    Assert.Equal("Weapon0 rot=(0.0, 356.0, 0.0)", s.Obj(0, "Weapon0").Split('\n')[0]);
  }
}
