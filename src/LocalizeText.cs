/*
 * On Russian devices, replaces the sibling Text with text_ru, turning NEWLINE markers into line
 * breaks.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeText:MonoBehaviour {
  public string text_ru;

  void Awake() {
    if (Application.systemLanguage.ToString () == "Russian") {
      GetComponent<Text>().text = text_ru.Replace ("NEWLINE", "\n");
    }
  }
}
