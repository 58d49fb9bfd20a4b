/*
 * Calls the game's helper classes inside the test process, without Session: the VLab string, time
 * and hierarchy helpers, LanguageController lookups chosen by the LANG variable, and
 * PlayerPrefsSerializer round trips. Engine.Frame runs before the children are counted, because a
 * Unity Destroy takes effect only after the frame.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The library calls.</summary>
public class LibraryTests {
  [Fact]
  public void VLabParsesStringsTimesAndNumbers() {
    // Each piece is trimmed and a trailing separator adds no empty entry. The default separator is
    // |, and an empty string gives no entries.
    Assert.Equal(new[] { "a", "b c", "d" }, VLab.parseString("a| b c|d|"));
    Assert.Equal(new[] { "x", "y" }, VLab.parseString("x;y", ";"));
    Assert.Empty(VLab.parseString(""));
    // 125 seconds is 2 minutes 5 seconds, so the default form is 02:05. Passing 2 adds a 50 field
    // for the .5 fraction, and passing 0 keeps plain seconds.
    Assert.Equal("125", VLab.timeString(125f, 0));
    Assert.Equal("02:05", VLab.timeString(125f));
    Assert.Equal("02:05:50", VLab.timeString(125.5f, 2));
    // Only the number up to the second dot survives, so v1.2.3 reads as 1.2.
    Assert.Equal("1.2", VLab.StringFloat("v1.2.3"));
  }

  [Fact]
  public void VLabFindsInactiveChildrenAndDestroysAllButOne() {
    GameObject root = new GameObject("root");
    GameObject keep = new GameObject("keep");
    keep.transform.SetParent(root.transform);
    GameObject deep = new GameObject("deep");
    deep.transform.SetParent(keep.transform);
    deep.SetActive(false);
    new GameObject("other").transform.SetParent(root.transform);
    // deep is found even though it is inactive and sits two levels below root.
    Assert.Same(deep, VLab.findChildObj(root.transform, "deep"));
    Assert.Null(VLab.findChildObj(root.transform, "none"));
    VLab.destroyAllChild(root.transform, keep);
    Engine.Frame();
    Assert.Equal(1, root.transform.childCount);
    Assert.Same(keep.transform, root.transform.GetChild(0));
  }

  [Fact]
  public void GetStringPicksTheSystemLanguageAndReturnsUnknownCodes() {
    // LANG is saved and restored in finally, so later tests keep the process's language.
    string lang = Environment.GetEnvironmentVariable("LANG");
    try {
      Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
      Assert.Equal("Yes", LanguageController.GetString("yes"));
      Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
      Assert.Equal("Да", LanguageController.GetString("yes"));
      Assert.Equal("no_such_code", LanguageController.GetString("no_such_code"));
    } finally {
      Environment.SetEnvironmentVariable("LANG", lang);
    }
  }

  [Fact]
  public void PlayerPrefsSerializerSavesAndLoadsAndAMissingKeyGivesNothing() {
    // The untyped Load and the generic Load both read what Save wrote under test_save, and
    // DeleteAll then clears those keys for later tests.
    PlayerPrefsSerializer.Save("test_save", new DataSave { version = 7 });
    Assert.Equal(7, ((DataSave)PlayerPrefsSerializer.Load("test_save")).version);
    Assert.Equal(7, ((DataSave)PlayerPrefsSerializer.Load<DataSave>("test_save")).version);
    Assert.Null(PlayerPrefsSerializer.Load("test_missing"));
    Assert.Null(PlayerPrefsSerializer.Load<DataSave>("test_missing"));
    PlayerPrefs.DeleteAll();
  }
}
