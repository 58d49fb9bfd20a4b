/*
 * Checks start-up through Session: coins and open weapons read from both prefs files, the Russian
 * texts, the menu's fade, links and quitting, and the page arrows on the choose screen.
 */
using Xunit;

/// <summary>Start, menu and choose screen.</summary>
public class StartTests {
  const string ToChoose = "click play;wait 1;";

  [Fact]
  public void StartReadsCoinsAndOpensWeaponsFromSavedItemsAndTheOldAppsChooseKeys() {
    // choose10 maps to item 2; choose9 counts only when it is 1; choose1 has no item.
    Session s = new Session("coin=320\nitem3=1\n", "choose10=1\nchoose9=2\nchoose1=1\n").Play(ToChoose + "show");
    Assert.Contains("coins \"320\"", s.Obj(0, "coins"));
    Assert.Equal("choose0", s.Obj(0, "choose0"));
    Assert.Contains("adLock", s.Obj(0, "choose1"));
    Assert.Equal("choose2", s.Obj(0, "choose2"));
    Assert.Equal("choose3", s.Obj(0, "choose3"));
    Assert.Contains("price \"1000\"", s.Obj(0, "choose5"));
    Assert.Contains("[off]", s.Obj(0, "left"));
  }

  [Fact]
  public void RussianSystemGetsRussianTexts() {
    Session s = new Session().Play("show", russian: true);
    Assert.Contains("\"ИГРАТЬ\"", s.Obj(0, "playText"));
    Assert.Contains("\"Политика Конфиденциальности\"", s.Obj(0, "policyText"));
    Assert.Contains("\"Собери оружие\\nи стреляй\"", s.Obj(0, "hint"));
    Assert.Contains("\"Build your weapon and shoot\"", new Session().Play("show").Obj(0, "hint"));
  }

  [Fact]
  public void MenuFadesToChooseOpensLinksAndEscapeQuits() {
    // The show right after click play catches choose in the middle of its fade. Escape on the menu
    // quits, so only two snapshots are printed.
    Session s = new Session().Play("click play;show;wait 1;show;click back2;wait 1;click moreGames;click policy;key Escape;show");
    Assert.Contains("alpha=", s.Obj(0, "choose"));
    Assert.Null(s.Obj(1, "menu"));
    Assert.Equal("choose", s.Obj(1, "choose").Split('\n')[0]);
    Assert.Contains("OpenURL https://example.com/more-games", s.log);
    Assert.Contains("OpenURL https://example.com/policy", s.log);
    Assert.Contains("Application.Quit", s.log);
    Assert.Equal(2, s.shows.Length);
  }

  [Fact]
  public void PageArrowsStopAtTheFirstAndLastPage() {
    // Six right clicks run past the last page, so pages stops at -6400, and one left click moves
    // it back by 1280 to -5120.
    Session s = new Session().Play(ToChoose + "click right;click right;click right;click right;click right;click right;wait 1;show;click left;wait 1;show");
    Assert.Equal("pages pos=(-6400.0, 0.0, 0.0)", s.Obj(0, "pages").Split('\n')[0]);
    Assert.Equal("right [off]", s.Obj(0, "right"));
    Assert.Equal("left", s.Obj(0, "left"));
    Assert.Equal("pages pos=(-5120.0, 0.0, 0.0)", s.Obj(1, "pages").Split('\n')[0]);
    Assert.Equal("right", s.Obj(1, "right"));
  }
}
