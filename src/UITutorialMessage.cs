/*
 * Holds one Text and replaces its contents with whatever string SetDescription receives.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITutorialMessage : MonoBehaviour
{
    [SerializeField] private Text _descriptionTextMessage;

    public void SetDescription(string text)
    {
        _descriptionTextMessage.text = text;
    }
}
