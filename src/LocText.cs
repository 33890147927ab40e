/*
 * Shows a localized string in a sibling UI Text and updates it whenever the shared localization
 * changes language. The key and format arguments can be set in the inspector or through the SetKey
 * and SetTags methods. Each of these methods rebuilds the text at once.
 */
using System;
using DrataVia;
using UnityEngine;
using UnityEngine.UI;

public class LocText : BaseBehaviour
{
    [SerializeField]
    string key;
    [SerializeField]
    string[] tags;

    Text text;
    /// <summary>
    /// Looks up the Text component on first use and caches it, so Awake and OnDestroy can both test
    /// for it cheaply.
    /// </summary>
    Text Text
    {
        get
        {
            if(text == null)
            {
                text = GetComponent<Text>();
            }
            return text;
        }
    }

    public void SetKey(string key, params string[] tags)
    {
        this.key = key;
        this.tags = tags;
        UpdateText();
    }

    public void SetKey(string key)
    {
        this.key = key;
        UpdateText();
    }

    public void SetTags(params string[] tags)
    {
        this.tags = tags;
        UpdateText();
    }

    void UpdateText()
    {
        if (string.IsNullOrEmpty(key))
        {
            Text.text = string.Empty;
            return;
        }
        string tmp = Boot.Localization.Get(key);
        if (string.IsNullOrEmpty(tmp))
        {
            Text.text = string.Empty;
            return;
        }
        if(tags == null || tags.Length == 0)
        {
            Text.text = tmp;
            return;
        }
        // Tags fill numbered placeholders, so a value of "Lv {0}" with tag "5" becomes "Lv 5".
        Text.text = string.Format(tmp, tags);
    }

    void Awake()
    {
        if (Text == null)
        {
            throw new Exception(string.Format("Text Component Not Found in Loc Text Object \"{0}\"", name));
        }

        Boot.Localization.OnChanged += UpdateText;
        // When no key is set, the GameObject's name is used as the key.
        SetKey(string.IsNullOrEmpty(key) ? name : key, tags);
    }

    void OnDestroy()
    {
        // Awake throws before it subscribes when no Text is found, so there is nothing to
        // unsubscribe in that case.
        if(Text == null)
        {
            return;
        }
        Boot.Localization.OnChanged -= UpdateText;
    }
}
