/*
 * Holds inspector-set objects to disable and enable, background images, and replacement iPad
 * sprites; it defines no methods.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class iOSTweaks : MonoBehaviour
{
    public GameObject[] disableGameObjects;
    public GameObject[] enableGameObject;
    public Image[] backgrounds;
    public Sprite iPadBack;
    public Image backgroundSelect;
    public Sprite iPadSelectBack;
}
