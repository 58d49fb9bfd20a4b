using System;
using System.Collections.Generic;
using UnityEngine;

public class DataBase:MonoBehaviour {
  /// <summary>
  /// Part names are mod_TYPE_NN: BuildMode compares the TYPE between '_' to find parts of the same
  /// type and clashing parts.
  /// </summary>
  public enum partWeapon {
    mod_stock_01,
    mod_grip_01, mod_grip_02, mod_grip_03, mod_grip_04,
    mod_laser_01,
    mod_launcher_01,
    mod_scope_01, mod_scope_02,
    mod_muzzle_01
  }

  [Serializable]
  public class Part {
    public partWeapon namePart;
    public string name;
    public Sprite sprite;
  }

  [Header ("Детали")]
  public List<Part> partList;
  public Dictionary<partWeapon, Part> partDictinary = new Dictionary<partWeapon, Part>();

  public void init() {
    partDictinary.Clear();
    foreach (Part p in partList) {
      partDictinary[p.namePart] = p;
    }
  }
}
