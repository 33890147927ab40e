/*
 * Shows one kit entry as an icon plus either a "+N" amount or a ship name, depending on which Init
 * overload is called.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class StarterKitUnit : MonoBehaviour
{
    public Image Icon;
    public Text Value;

    public void Init(Sprite iconForKit, int valueForKit)
    {
        Icon.sprite = iconForKit;
        Value.text = "+" + valueForKit;
    }

    public void Init(Sprite iconForKit, string nameOfShip)
    {
        Icon.sprite = iconForKit;
        Value.text = nameOfShip;
    }
}
