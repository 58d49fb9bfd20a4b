using UnityEngine;

public class CamoItem:MonoBehaviour {
  /// <summary>
  /// One sprite per camo slot, indexed by the skin number.
  /// </summary>
  public Sprite[] camo;
}
