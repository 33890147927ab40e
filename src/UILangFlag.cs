/*
 * Pairs a language value with a Toggle fetched in Awake; IsOn reads and writes that toggle's
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILangFlag : BaseUI
{
    [SerializeField] LocLang language = LocLang.unknown;
    Toggle toggle;


    public LocLang Language => language;


    void Awake()
    {
        toggle = GetComponent<Toggle>();
    }


    public bool IsOn
    {
        get => toggle.isOn;
        set => toggle.isOn = value;
    }
}
