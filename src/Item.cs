/*
 * Holds references to one item's label, button, and selection and lock images.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item:MonoBehaviour {
  public new string name;
  public Text text;
  public Button itemBtn;
  public Image selectedImage, lockImage, lockAdsImage;
}
