/*
 * Scrolls a UI element left without end. Each enable resets it to its initial anchored position
 * and starts a linear tween to x = -widthSmoke that restarts forever; disabling kills the tween.
 */
using DG.Tweening;
using UnityEngine;

public class SmokeMove:MonoBehaviour {
  private RectTransform rect;
  public float widthSmoke = 1600f, timeMove = 5f;
  Tweener tween;
  private Vector2 startV2;

  void Awake() {
    rect = GetComponent<RectTransform>();
    // Captured once, so every enable restarts from the same spot.
    startV2 = rect.anchoredPosition;
  }

  private void OnEnable() {
    rect.anchoredPosition = startV2;
    tween = rect.DOAnchorPosX(-widthSmoke, timeMove).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
  }

  private void OnDisable() {
    tween.Kill();
  }
}
