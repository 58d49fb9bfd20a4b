using System.Linq;
using UnityEngine;

public static class VSound {
  public const string TAP_CLIP_NAME = "tap";

  /// <summary>
  /// Plays the AudioSource whose object has that name, inactive ones too.
  /// </summary>
  public static void Play(string name) {
    AudioSource snd = Resources.FindObjectsOfTypeAll<AudioSource>().FirstOrDefault(x => x.name == name);
    if (snd != null) {
      snd.Play();
    }
  }

  public static void Click() {
    Play(TAP_CLIP_NAME);
  }
}
