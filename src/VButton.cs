/*
 * Gives an Image a numbered state that picks its sprite, or brightens its colour when no sprite
 * exists for that state, and plays a per-state sound on click. A click either advances the state
 * itself or is broadcast through the static onClick subject for other code to handle. GetButton
 * finds buttons by nameObject and caches them in a static list. Subscriptions are remade on each
 * enable and end on disable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

public class VButton : MonoBehaviour
{
    [Header("Настройки")]
    public string nameObject;
    public bool isAutoChangeState;
    public IntReactiveProperty state;
    public List<string> soundNames;

    [Header("Ресурсы")]
    public List<Sprite> sprites;
    [HideInInspector]
    public Image image;

    public static List<VButton> listObject = new List<VButton>();
    public static Subject<VButton> onClick = new Subject<VButton>();

    Color startColor;

    private void OnEnable()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
            startColor = image.color;
        }

        // With 2 sprites, state 3 has no sprite: f = 1/4, so each channel of the start colour is
        // multiplied by 4 and alpha becomes 1.
        state.TakeUntilDisable(gameObject)
            .Subscribe(x =>
            {
                if (sprites.Count > x)
                {
                    image.sprite = sprites[x];
                    image.color = startColor;
                }
                else
                {
                    float f = 1f / (1f + x);
                    image.color = new Color(startColor.r / f, startColor.g / f, startColor.b / f);
                }
            });

        image.OnPointerClickAsObservable().TakeUntilDisable(gameObject)
            .Subscribe(_ =>
            {
                // An entry of "-" silences that state, an empty entry plays the default tap clip,
                // and states past the end of the list play nothing.
                if (soundNames.Count > state.Value && soundNames[state.Value] != "-")
                {
                    VSound.Play(soundNames.Count > state.Value && soundNames[state.Value] != string.Empty?soundNames[state.Value]:VSound.TAP_CLIP_NAME);
                }

                if (!isAutoChangeState)
                {
                    onClick.OnNext(this);
                }
                else
                {
                    NextState();
                }
            });
    }

    public void NextState()
    {
        // Cycles through the sprites: with 3 sprites the state goes 0, 1, 2, 0. State 0 always
        // steps to 1, so with 0 or 1 sprites it alternates between 0 and 1.
        if (state.Value + 1 >= sprites.Count && state.Value != 0)
        {
            state.Value = 0;
        }
        else
        {
            state.Value++;
        }
    }

    public static VButton GetButton(string nameObject)
    {
        VButton vb = listObject.FirstOrDefault(x => x.nameObject == nameObject);

        if (vb == null)
        {
            // A cache miss falls back to a search that includes inactive buttons; a name that is
            // not found is logged, and null is returned.
            VButton[] arrayObj = Resources.FindObjectsOfTypeAll<VButton>();
            vb = arrayObj.FirstOrDefault(x => x.nameObject == nameObject);
            if (vb != null)
            {
                listObject.Add(vb);
            }
            else
            {
                Debug.LogError("Кнопки с именем <b>" + nameObject + ">/b> не существует");
            }
        }
        return vb;
    }
}
