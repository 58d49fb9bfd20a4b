using System;
using System.Collections.Generic;
using UnityEngine;

public class Weapon:MonoBehaviour {
  [Serializable]
  public class SetPart {
    public DataBase.partWeapon namePart;
    /// <summary>
    /// A positive value is a coin price, a negative one means an ad, 0 is free.
    /// </summary>
    public int isLock;
  }

  public List<SetPart> partList;
  /// <summary>
  /// One entry per camo; true while that camo is locked.
  /// </summary>
  public List<bool> lockCamoList;
  public Transform magTrans;
  public Vector3 startMagPosition;

  public void init() {
    if (magTrans) {
      startMagPosition = magTrans.localPosition;
    }
  }
}
