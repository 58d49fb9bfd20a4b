/*
 * Checks the choose screen's weapon locks through Session: open, ad-locked and priced weapons,
 * coins from ads, and how a saved DataSave is read, upgraded and written back. Entry builds a
 * DataWeapon, and Session.Save turns a DataSave into the prefs text for a test's starting folder.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>Picking, unlocking and buying weapons, coins for an ad.</summary>
public class WeaponTests {
  const string ToChoose = "click play;wait 1;";

  [Fact]
  public void PickingAnOpenWeaponShowsItAndTheFirstOpenWritesTheSaveWithTheOldAppsMoney() {
    // money=450 sits in android_prefs. Opening a weapon for the first time copies it to coin and
    // writes a save with 6 weapon entries at version 1.
    Session s = new Session("", "money=450\n").Play(ToChoose + "click choose0;wait 1;show");
    Assert.Null(s.Obj(0, "menu"));
    Assert.Contains("mag", s.Obj(0, "Weapon0"));
    Assert.Null(s.Obj(0, "Weapon1"));
    Assert.Contains("body sprite=body_camo_0", s.Obj(0, "Weapon0"));
    Assert.Equal("buildCoins \"450\"", s.Obj(0, "buildCoins"));
    Assert.Equal("450", s.Prefs["coin"]);
    Assert.Equal(6, s.Data.weaponDataList.Count);
    Assert.Equal(1, s.Data.version);
  }

  [Fact]
  public void AWatchedAdUnlocksAnAdLockedWeaponForGoodAndASkippedOneDoesNot() {
    // A skipped ad keeps choose1 ad-locked with the popup up. A finished ad opens it and writes
    // item1=1, which a later Play still honors.
    Session s = new Session().Play(ToChoose + "click choose1;ad Skipped;click popupYes;show;ad Finished;click popupYes;show");
    Assert.Contains("rxPopup", s.shows[0]);
    Assert.Contains("adLock", s.Obj(0, "choose1"));
    Assert.Null(s.Obj(1, "rxPopup"));
    Assert.Equal("choose1", s.Obj(1, "choose1"));
    Assert.Equal("1", s.Prefs["item1"]);
    Assert.Equal("choose1", s.Play(ToChoose + "show").Obj(0, "choose1"));
  }

  [Fact]
  public void APricedWeaponIsBoughtWithEnoughCoinsElseAnAdGivesTheReward() {
    // With 1000 coins the 300 price is paid, leaving 700. With 100 coins the popup offers an ad
    // for the missing 200, and its 150 reward gives 250, still under 300, so choose2 stays priced.
    Session rich = new Session("coin=1000\n").Play(ToChoose + "click choose2;show;click adsYes;show");
    Assert.Contains("\"Buy the selected item for <b>300</b> coins?\"", rich.Obj(0, "adsMessage"));
    Assert.Equal("coins \"700\"", rich.Obj(1, "coins"));
    Assert.Equal("choose2", rich.Obj(1, "choose2"));
    Assert.Equal("1", rich.Prefs["item2"]);

    Session poor = new Session("coin=100\n").Play(ToChoose + "click choose2;show;click adsYes;show");
    Assert.Contains("\"Not enough <b>200</b> coins.\\nView ads and get <b>150</b> coins?\"", poor.Obj(0, "adsMessage"));
    Assert.Contains("Ad shown", poor.log);
    Assert.Equal("coins \"250\"", poor.Obj(1, "coins"));
    Assert.Contains("priceLock", poor.Obj(1, "choose2"));
    Assert.Null(poor.Obj(1, "adsPopup"));
  }

  [Fact]
  public void NoButtonOnTheAdPopupGivesNothing() {
    // adsNo closes the popup with no ad shown and no coins given.
    Session s = new Session("coin=100\n").Play(ToChoose + "click choose2;click adsNo;show");
    Assert.Equal("coins \"100\"", s.Obj(0, "coins"));
    Assert.Null(s.Obj(0, "adsPopup"));
    Assert.DoesNotContain("Ad shown", s.log);
  }

  [Fact]
  public void AnAdGivesRewardCoinsThatAreSaved() {
    Session s = new Session().Play(ToChoose + "click ads;show;click adsYes;show");
    Assert.Contains("\"View ads and get <b>150</b> coins?\"", s.Obj(0, "adsMessage"));
    Assert.Equal("coins \"150\"", s.Obj(1, "coins"));
    Assert.Equal("150", s.Prefs["coin"]);
  }

  /// <summary>
  /// Builds a weapon record with the given equipped parts and empty lists for the rest.
  /// </summary>
  static DataWeapon Entry(params string[] equip) => new DataWeapon(2, equip.ToList(), new List<string>(), new List<int>());

  [Fact]
  public void APlayerWhoseSaveHasVersion0GetsPricedWeaponsOpen() {
    // Six empty entries at version 0: loading opens priced weapons such as choose2 and choose4,
    // while the ad-locked choose1 stays locked.
    DataSave old = new DataSave { weaponDataList = Enumerable.Range(0, 6).Select(i => Entry()).ToList(), version = 0 };
    Session s = new Session(Session.Save(old)).Play(ToChoose + "show;click choose2;wait 1;show");
    Assert.Equal("choose2", s.Obj(0, "choose2"));
    Assert.Equal("choose4", s.Obj(0, "choose4"));
    Assert.Contains("adLock", s.Obj(0, "choose1"));
    Assert.Contains("mag", s.Obj(1, "Weapon2"));
  }

  [Fact]
  public void LoadingASaveWithFewerWeaponsAppendsEntriesAndKeepsTheSavedOnes() {
    // With only two entries, the first keeps its laser, loading adds entries up to 6, and the last
    // added entry gets the listed default part and camo locks.
    DataSave two = new DataSave { weaponDataList = new List<DataWeapon> { Entry("mod_laser_01"), Entry() }, version = 1 };
    Session s = new Session(Session.Save(two)).Play(ToChoose + "click choose0;wait 1;show");
    Assert.Contains("mod_laser_01", s.Obj(0, "Weapon0"));
    Assert.Contains("body sprite=body_camo_2", s.Obj(0, "Weapon0"));
    List<DataWeapon> saved = s.Data.weaponDataList;
    Assert.Equal(6, saved.Count);
    Assert.Equal(new[] { "mod_laser_01" }, saved[0].equipPart);
    Assert.Equal(new[] { "mod_grip_02", "mod_grip_03", "mod_scope_01", "mod_muzzle_01" }, saved[5].lockPart);
    Assert.Equal(new[] { 3, 4, 5, 6, 7 }, saved[5].lockCamo);
  }
}
