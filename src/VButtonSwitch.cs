/*
 * Binds a Button to one of the VPreferences on/off settings, chosen by type: a click plays the
 * click sound and flips the setting, and each value change redraws the button. The binding is made
 * on every enable and dropped on disable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
public class VButtonSwitch : MonoBehaviour
{
    public ButtonType type;
    public List<Sprite> spriteList;
    public enum ButtonType
    {
        sound,camera,vibro,light
    }

    Button btn;

    private void OnEnable()
    {
        if (btn == null)
        {
            btn = GetComponent<Button>();
        }

        if (type == ButtonType.sound)
        {
            rxBtn(VPreferences.soundEnabled);
        }
        else if (type == ButtonType.camera)
        {
            rxBtn(VPreferences.cameraEnabled);
        }
        else if (type == ButtonType.vibro)
        {
            rxBtn(VPreferences.vibrationEnabled);
        }
        else if (type == ButtonType.light)
        {
            rxBtn(VPreferences.lightEnabled);
        }
    }

    void rxBtn(BoolReactiveProperty typeEnable)
    {
        btn.OnClickAsObservable()
            .TakeUntilDisable(gameObject)
            .Subscribe(_=> {
                VSound.Click();
                typeEnable.Value = !typeEnable.Value;
            });

        typeEnable.TakeUntilDisable(gameObject)
            .Subscribe(b => {
                // With two or more sprites, index 1 shows on and index 0 shows off; otherwise off
                // is shown as a half-grey tint.
                if (spriteList.Count > 1)
                {
                    btn.image.sprite = spriteList[b ? 1 : 0];
                }
                else
                {
                    btn.image.color = new Color(b ? 1F : 0.5F, b ? 1F : 0.5F, b ? 1F : 0.5F);
                }

            });
    }

}
