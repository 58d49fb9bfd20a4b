// Stand-in for Unity's UI, events, audio, sprites and rendering components. Not Unity: only what the
// game's scripts and the example call; nothing is drawn or heard, a sound's Play is logged.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine {
  public interface ICanvasRaycastFilter {
    bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
  }

  public enum TextAnchor { UpperLeft, MiddleCenter }

  public class Camera : Behaviour { }
  public class Canvas : Behaviour { public RenderMode renderMode; }
  public class Font : Object { }

  public class CanvasGroup : Behaviour { public float alpha = 1f; }

  public class AudioSource : Behaviour {
    public bool mute;
    public float pitch = 1f;
    public void Play() {
      if (!mute) Debug.Log("Sound " + name);
    }
  }

  public class Texture2D : Object {
    readonly Color[] pixels;
    public int width { get; }
    public int height { get; }
    public bool isReadable = true;
    public Texture2D(int width, int height) {
      this.width = width;
      this.height = height;
      pixels = new Color[width * height];
    }
    public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
    /// <summary>Coordinates are clamped to the texture; an unreadable texture throws.</summary>
    public Color GetPixel(int x, int y) {
      if (!isReadable) throw new UnityException("Texture '" + name + "' is not readable");
      // This stub always clamps out-of-range coordinates, while Unity clamps or repeats them
      // according to the texture's wrap mode.
      return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
    }
  }

  /// <summary>A blank placeholder unless made with a texture.</summary>
  public class Sprite : Object {
    public Texture2D texture { get; private set; }
    public Rect textureRect { get; private set; }
    public Vector4 border { get; private set; }
    public static Sprite Create(string name, Texture2D texture = null, Vector4 border = default) =>
      new Sprite { name = name, texture = texture, border = border, textureRect = texture == null ? default : new Rect(0, 0, texture.width, texture.height) };
  }

  public class SpriteRenderer : Behaviour { public Sprite sprite; }
}

namespace UnityEngine.Events {
  public delegate void UnityAction();
  public delegate void UnityAction<T>(T arg);

  public class UnityEvent {
    readonly List<UnityAction> listeners = new List<UnityAction>();
    public void AddListener(UnityAction call) => listeners.Add(call);
    public void RemoveListener(UnityAction call) => listeners.Remove(call);
    public void Invoke() {
      foreach (var call in listeners.ToArray()) call();
    }
  }

  public class UnityEvent<T> {
    readonly List<UnityAction<T>> listeners = new List<UnityAction<T>>();
    public void AddListener(UnityAction<T> call) => listeners.Add(call);
    public void Invoke(T arg) {
      foreach (var call in listeners.ToArray()) call(arg);
    }
  }
}

namespace UnityEngine.EventSystems {
  public class PointerEventData {
    public Vector2 position;
  }

  public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
  public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
  public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI {
  public class Graphic : Behaviour {
    public Color color = Color.white;
  }

  public class Text : Graphic {
    public string text = "";
    public Font font;
    public int fontSize = 14;
    public TextAnchor alignment;
  }

  public class Image : Graphic {
    public enum Type { Simple, Sliced }
    public Sprite sprite;
    public Type type;
  }

  public class Selectable : Behaviour {
    public bool interactable = true;
    public Image image => GetComponent<Image>();
  }

  public class Button : Selectable, IPointerClickHandler {
    public class ButtonClickedEvent : UnityEvent { }
    public ButtonClickedEvent onClick = new ButtonClickedEvent();

    public void OnPointerClick(PointerEventData eventData) {
      if (interactable && enabled) onClick.Invoke();
    }

    /// <summary>A clone has its own onClick, with no listeners.</summary>
    internal override Component CloneComponent() {
      var b = (Button)base.CloneComponent();
      b.onClick = new ButtonClickedEvent();
      return b;
    }
  }

  /// <summary>The value stays in 0..1; each change is reported to onValueChanged.</summary>
  public class Scrollbar : Selectable {
    public class ScrollEvent : UnityEvent<float> { }
    public ScrollEvent onValueChanged = new ScrollEvent();
    float current;
    public float value {
      get => current;
      set {
        value = Mathf.Clamp(value, 0, 1);
        if (value == current) return;
        current = value;
        onValueChanged.Invoke(value);
      }
    }
  }
}

namespace UnityEngine.SceneManagement {
  /// <summary>The scene is built and loaded by the host; see Engine.Load.</summary>
  public static class SceneManager { }
}
