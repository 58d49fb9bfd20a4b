using System;
using System.Collections.Generic;

/// <summary>
/// Saved under the "data" key. Saves made before the version field hold version 0.
/// </summary>
[Serializable]
public class DataSave {
  public List<DataWeapon> weaponDataList;
  public int version;
}

[Serializable]
public class DataWeapon {
  public int skins;
  public List<string> equipPart;
  public List<string> lockPart;
  public List<int> lockCamo;

  public DataWeapon(int skins, List<string> equipPart, List<string> lockPart, List<int> lockCamo) {
    this.skins = skins;
    this.equipPart = equipPart;
    this.lockPart = lockPart;
    this.lockCamo = lockCamo;
  }
}
