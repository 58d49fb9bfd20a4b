/*
 * Animates an element from its recorded end pose to its start pose each time it is enabled.
 * OnEnable snaps position, rotation, scale and color to the end values. After timeDelay seconds it
 * tweens them to the start values over timeMove, tagging each tween "logo", and the timer is
 * dropped if the object is disabled first. OnDisable finishes the tweens and snaps back to the end
 * pose; the context-menu methods record or restore either pose in the editor.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class LogoAnimationItem:MonoBehaviour {
  public float timeMove = 1f;
  public Vector3 startPos, stratRot, startScale, endPos, endRot, endScale;
  public Image image;
  public Color startColor, endColor;
  public float timeDelay;

  private void OnEnable() {
    ResetEndPosRotScale();

    Observable.Timer(TimeSpan.FromSeconds(timeDelay)).
    TakeUntilDisable(gameObject).
    Subscribe(_ =>
    {
      // Position is local but rotation is world, matching how both poses are recorded.
      transform.DOLocalMove(startPos, timeMove).SetId("logo");
      transform.DORotate(stratRot, timeMove).SetId("logo");
      transform.DOScale(startScale, timeMove).SetId("logo");
      if (image != null) {
        image.DOColor(startColor, timeMove).SetId("logo");
      }
    }).
    AddTo(this);
  }

  private void OnDisable() {
    // Jumps every tween with id "logo" to its final value, on all objects sharing that id, before
    // the pose is reset.
    DOTween.Complete("logo");

    ResetEndPosRotScale();
  }

  //редактор
  [ContextMenu ("Задать начальные данные")]
  public void SetStartPosRotScale() {
    // If there is no Image on this object, image becomes null and color is skipped here and in the
    // other methods.
    image = GetComponent<Image>();

    startPos = transform.localPosition;
    stratRot = transform.rotation.eulerAngles;
    startScale = transform.localScale;
    if (image != null) {
      startColor = image.color;
    }
  }
  [ContextMenu ("Сброс на исходные позиции")]
  public void ResetPosRotScale() {
    transform.localPosition = startPos;
    transform.rotation = Quaternion.Euler(stratRot);
    transform.localScale = startScale;
    if (image != null) {
      image.color = startColor;
    }
  }

  [ContextMenu ("Задать конечные данные")]
  public void SetEndPosRotScale() {
    endPos = transform.localPosition;
    endRot = transform.rotation.eulerAngles;
    endScale = transform.localScale;
    if (image != null) {
      endColor = image.color;
    }
  }
  [ContextMenu ("Сброс на конечные позиции")]
  public void ResetEndPosRotScale() {
    transform.localPosition = endPos;
    transform.rotation = Quaternion.Euler(endRot);
    transform.localScale = endScale;
    if (image != null) {
      image.color = endColor;
    }
  }
}
