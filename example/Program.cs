/*
 * Main builds the scene through Scene.Build, lets Engine load it and run a first frame, then reads
 * one command per line and advances one frame after each, even when the command threw and was
 * logged. Commands act for the player by calling the pointer handlers on the named object directly
 * while keeping Input.mousePosition at the same point, or by feeding Input and Advertisement. The
 * show command prints every active root and its children, one line per object.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: builds and loads the scene, then runs a frame after each command read from
/// standard input (click, drag, key, ad, wait, pause, quit, show).
/// </summary>
public static class Program {
  public static void Main() {
    // Invariant culture makes float parsing in F and the numbers that show prints use a dot,
    // whatever the machine's locale.
    CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    Scene.Build();
    Engine.Load();
    Engine.Frame();
    string line;
    // The loop stops at end of input or once Engine.quitRequested is set, and only then broadcasts
    // OnApplicationQuit.
    while (!Engine.quitRequested && (line = Console.ReadLine()) != null) {
      try {
        Run(line.Trim());
      } catch (Exception e) {
        Debug.LogError(e);
      }
      Engine.Frame();
    }
    Engine.Broadcast("OnApplicationQuit");
  }

  static void Run(string line) {
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0) {
      return;
    }
    // F(i) reads word i as a float, or gives 0 when the command has fewer words, so "click play"
    // taps the exact centre.
    float F(int i) => w.Length > i ? float.Parse(w[i], CultureInfo.InvariantCulture) : 0;
    switch (w[0]) {
    case "click":
      Click(Find(w[1]), F(2), F(3));
      break;
    case "drag":
      GameObject go = Find(w[1]);
      // A drag is one pointer-down at the centre and one drag event at the centre plus DX DY, with
      // no pointer-up.
      PointerEventData data = new PointerEventData { position = Centre(go) };
      Input.mousePosition = data.position;
      foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
      data.position += new Vector2(F(2), F(3));
      Input.mousePosition = data.position;
      foreach (IDragHandler h in go.GetComponents<IDragHandler>()) h.OnDrag(data);
      break;
    case "key":
      Input.SendKey(Enum.Parse<KeyCode>(w[1]));
      break;
    case "ad":
      Advertisement.result = Enum.Parse<ShowResult>(w[1]);
      break;
    case "wait":
      // WAIT S runs round(S*60)-1 frames here, and the frame Main runs after every command makes S
      // seconds at 60 frames; for example, "wait 0.5" gives 29+1=30.
      for (int i = 1; i < Math.Round(F(1) * 60); i++) Engine.Frame();
      break;
    case "pause":
      Engine.Broadcast("OnApplicationPause");
      break;
    case "quit":
      Application.Quit();
      break;
    case "show":
      Console.WriteLine("timeScale " + Time.timeScale);
      foreach (Transform t in Resources.FindObjectsOfTypeAll<Transform>().Where(t => t.parent == null)) Show(t, 0);
      Console.Out.Flush();
      break;
    default:
      Debug.LogError("Unknown command: " + line);
      break;
    }
  }

  /// <summary>NAME or NAME#N: the Nth active object of that name, counting from 1.</summary>
  static GameObject Find(string spec) {
    string[] p = spec.Split('#');
    // Without #N the first match is taken, and matches come in FindObjectsOfTypeAll order, so
    // "play#2" is the second active object named play in that order.
    int n = p.Length > 1 ? int.Parse(p[1]) : 1;
    GameObject go = Resources.FindObjectsOfTypeAll<Transform>().Select(t => t.gameObject)
      .Where(g => g.name == p[0] && g.activeInHierarchy).Skip(n - 1).FirstOrDefault();
    return go ?? throw new ArgumentException("No active object " + spec);
  }

  static Vector2 Centre(GameObject go) {
    Vector3 p = go.transform.position;
    return new Vector2(p.x, p.y);
  }

  /// <summary>A tap DX DY from the centre: refused where a raycast filter says no, else every click
  /// handler on the object gets it.</summary>
  static void Click(GameObject go, float dx, float dy) {
    PointerEventData data = new PointerEventData { position = Centre(go) + new Vector2(dx, dy) };
    Input.mousePosition = data.position;
    // A single filter that rejects the point blocks every click handler, and no camera is passed
    // to the filters.
    if (go.GetComponents<ICanvasRaycastFilter>().Any(f => !f.IsRaycastLocationValid(data.position, null))) {
      Debug.Log("Tap on " + go.name + " refused by its shape");
      return;
    }
    foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
  }

  static void Show(Transform t, int depth) {
    GameObject go = t.gameObject;
    if (!go.activeInHierarchy) {
      return;
    }
    StringBuilder s = new StringBuilder(new string(' ', depth * 2) + go.name);
    // Newlines are escaped so that each object stays on one output line.
    if (go.GetComponent<Text>() is Text text) s.Append(" \"" + text.text.Replace("\n", "\\n") + "\"");
    if (go.GetComponent<CanvasGroup>() is CanvasGroup g && g.alpha < 1) s.Append(" alpha=" + g.alpha.ToString("0.00"));
    if (go.GetComponent<Selectable>() is Selectable b && !b.interactable) s.Append(" [off]");
    if (go.GetComponent<Image>() is Image image) {
      if (!image.enabled) s.Append(" [hidden]");
      if (image.sprite != null) s.Append(" sprite=" + image.sprite.name);
      if (image.color.r != 1 || image.color.g != 1 || image.color.b != 1 || image.color.a != 1) s.Append($" color=({image.color.r:0.0}, {image.color.g:0.0}, {image.color.b:0.0}, {image.color.a:0.0})");
    }
    if (go.GetComponent<SpriteRenderer>()?.sprite is Sprite sprite) s.Append(" sprite=" + sprite.name);
    if (go.GetComponent<Scrollbar>() is Scrollbar bar) s.Append(" value=" + bar.value.ToString("0.00"));
    if (go.GetComponent<AudioSource>() is AudioSource snd) s.Append((snd.mute ? " [muted]" : "") + (snd.pitch != 1 ? " pitch=" + snd.pitch : ""));
    if (t.localPosition != Vector3.zero) s.Append(" pos=" + t.localPosition);
    if (t.localRotation.eulerAngles != Vector3.zero) s.Append(" rot=" + t.localRotation.eulerAngles);
    if (t.localScale != Vector3.one) s.Append(" scale=" + t.localScale);
    Console.WriteLine(s);
    // Children of an inactive object are never reached, because the check above returns before
    // this loop.
    for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1);
  }
}
