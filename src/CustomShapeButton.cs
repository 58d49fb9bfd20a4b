/*
 * Makes a UI Image accept clicks only where the sprite pixel under the pointer has nonzero alpha.
 * IsRaycastLocationValid turns the screen point into the rect's local space and shifts it so the
 * origin is the rect's bottom-left corner. It then maps that point to texture pixel coordinates:
 * nine-slice mapping for Sliced images, a plain proportional scale for every other type. Start
 * must run first, since it caches the Image that every raycast reads.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Image))]
public class CustomShapeButton:MonoBehaviour, ICanvasRaycastFilter {
  private Image _image;
  private Sprite _sprite;

  void Start() {
    _image = GetComponent<Image>();
  }

  public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) {
    _sprite = _image.sprite;
    // Without a sprite there is nothing to sample, so the whole rectangle accepts hits.
    if (_sprite == null) return true;

    var rt = (RectTransform)transform;
    Vector2 localPos;
    RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, sp, eventCamera, out localPos);
    // localPos is relative to the pivot; adding pivot times size moves the origin to the corner,
    // e.g. width 200, pivot 0.5, localPos.x -100 gives v2.x 0.
    var v2 = new Vector2(localPos.x + rt.pivot.x * rt.rect.width, localPos.y + rt.pivot.y * rt.rect.height);

    var textureRect = _sprite.textureRect;
    var rect = rt.rect;

    int xInTexture = 0, yInTexture = 0;
    switch (_image.type) {
    case Image.Type.Sliced:
      var border = _sprite.border;
      // Border values are pixels (left, bottom, right, top); inside a corner strip the pixels map
      // unscaled from that edge of the texture.
      if (v2.x < border.x) { // left border
        xInTexture = Mathf.FloorToInt(textureRect.x + v2.x);
      } else if (v2.x > rect.width - border.z) { // right border
        xInTexture = Mathf.FloorToInt(textureRect.x + textureRect.width - (rect.width - v2.x));
      } else { // center
        // The center band is stretched, e.g. rect width 300, borders 10 and 10, texture width 50,
        // v2.x 155 gives 10 + 145/280*30 ≈ 25.5, floored to 25 past textureRect.x.
        xInTexture = Mathf.FloorToInt(textureRect.x + border.x + (v2.x - border.x) / (rect.width - border.x - border.z) * (textureRect.width - border.x - border.z));
      }

      if (v2.y < border.y) {
        yInTexture = Mathf.FloorToInt(textureRect.y + v2.y);
      } else if (v2.y > rect.height - border.w) {
        yInTexture = Mathf.FloorToInt(textureRect.y + textureRect.height - (rect.height - v2.y));
      } else {
        yInTexture = Mathf.FloorToInt(textureRect.y + border.y + (v2.y - border.y) / (rect.height - border.y - border.w) * (textureRect.height - border.y - border.w));
      }
      break;
    default:
      // Simple scaling, e.g. v2.x 50 in a 200-wide rect on a 64-wide texture region gives
      // textureRect.x + 16.
      xInTexture = Mathf.FloorToInt(textureRect.x + textureRect.width * v2.x / rect.width);
      yInTexture = Mathf.FloorToInt(textureRect.y + textureRect.height * v2.y / rect.height);
      break;
    }

    try {
      // GetPixel throws UnityException when the texture is not readable, which the catch below
      // handles.
      var color = _sprite.texture.GetPixel(xInTexture, yInTexture);
      return color.a > 0;
    } catch (UnityException) {
      Debug.LogError("Mask texture not readable, set your sprite to Texture Type 'Advanced' and check 'Read/Write Enabled'");
      // Removing this component stops its filtering, so later raycasts no longer reach this
      // method.
      Destroy(this);
      return false;
    }
  }
}
