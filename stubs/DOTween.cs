// Stand-in for the DOTween plug-in: each tween moves its value frame by frame on the player loop,
// in scaled time unless SetUpdate(true). Not DOTween: only the calls that the game makes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
  public enum Ease { Linear, OutQuad, OutBack }
  public enum LoopType { Restart }
  public delegate void TweenCallback();

  public class Tween {
    internal float duration, elapsed;
    internal int loops = 1;
    internal bool unscaled;
    internal object id;
    internal Ease ease = Ease.OutQuad;
    internal TweenCallback onComplete;
    internal Action<float> apply;

    internal void Step(float dt) {
      elapsed += dt;
      while (elapsed >= duration && loops != 1) {
        elapsed -= duration;
        if (loops > 0) loops--;
        apply(1);
      }
      if (elapsed >= duration) Complete();
      else apply(Eased(elapsed / duration));
    }

    float Eased(float t) => ease switch {
      Ease.Linear => t,
      Ease.OutBack => 1 + 2.70158f * MathF.Pow(t - 1, 3) + 1.70158f * MathF.Pow(t - 1, 2),
      _ => 1 - (1 - t) * (1 - t),
    };

    internal void Complete() {
      DOTween.tweens.Remove(this);
      apply(1);
      onComplete?.Invoke();
    }
  }

  public class Tweener : Tween { }

  public static class DOTween {
    internal static readonly List<Tween> tweens = new List<Tween>();
    static bool hooked;

    internal static Tweener To(float duration, Action<float> apply) {
      if (!hooked) {
        hooked = true;
        Engine.frameHandlers.Add(() => {
          // Unscaled tweens advance a fixed 1/60 s each frame here, whereas DOTween with
          // SetUpdate(true) advances them by the real unscaled frame time.
          foreach (var t in tweens.ToList()) if (tweens.Contains(t)) t.Step(t.unscaled ? 1 / 60f : Time.deltaTime);
        });
      }
      var tween = new Tweener { duration = duration, apply = apply };
      tweens.Add(tween);
      return tween;
    }

    /// <summary>Sends every tween with that id to its end.</summary>
    public static int Complete(object id) {
      // Only ids set with SetId match here, whereas DOTween's Complete also accepts a tween's
      // target, such as the Transform it moves.
      var matched = tweens.Where(t => Equals(t.id, id)).ToList();
      foreach (var t in matched) t.Complete();
      return matched.Count;
    }
  }

  public static class TweenSettingsExtensions {
    public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
    public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
    public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
    public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; return t; }
    public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    public static void Kill(this Tween t) => DOTween.tweens.Remove(t);
  }

  public static class ShortcutExtensions {
    static Tweener Move(Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) {
      var start = get();
      return DOTween.To(duration, k => set(Vector3.Lerp(start, end, k)));
    }

    public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
      Move(() => t.position, v => t.position = v, new Vector3(endValue, t.position.y, t.position.z), duration);
    public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
      Move(() => t.localPosition, v => t.localPosition = v, endValue, duration);
    public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) =>
      Move(() => t.localPosition, v => t.localPosition = v, new Vector3(endValue, t.localPosition.y, t.localPosition.z), duration);
    public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
      Move(() => t.localScale, v => t.localScale = v, endValue, duration);

    /// <summary>Each angle takes the shorter way round to its end value.</summary>
    public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) {
      var start = t.eulerAngles;
      static float Near(float from, float to) => from + ((to - from) % 360 + 540) % 360 - 180;
      var end = new Vector3(Near(start.x, endValue.x), Near(start.y, endValue.y), Near(start.z, endValue.z));
      return DOTween.To(duration, k => t.eulerAngles = Vector3.Lerp(start, end, k));
    }

    public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration) {
      float start = t.anchoredPosition.x;
      return DOTween.To(duration, k => t.anchoredPosition = new Vector2(start + (endValue - start) * k, t.anchoredPosition.y));
    }

    public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) {
      float start = g.alpha;
      return DOTween.To(duration, k => g.alpha = start + (endValue - start) * k);
    }

    public static Tweener DOColor(this Image image, Color endValue, float duration) {
      var start = image.color;
      return DOTween.To(duration, k => image.color = Color.Lerp(start, endValue, k));
    }
  }
}
