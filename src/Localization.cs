/*
 * Loads a tab-separated table of localized strings and serves values for the current language,
 * falling back to the first language column. The first row names the languages; each later row
 * holds a key followed by one value per language. Load builds one dictionary per language, then
 * picks a starting language from the saved preference or the system language. SetLanguage stores
 * the choice in PlayerPrefs and raises OnChanged so that listeners can redraw.
 */
using System;
using System.Collections.Generic;
using static System.String;

using UnityEngine;

public class Localization : BaseObj
{
    public const string PlayerPrefsKey = "localization_language";

    LangData data;
    LangData defData;

    Dictionary<LocLang, LangData> langs;

    public LocLang Language { get; private set; }
    public LocLang DefLang { get; private set; }

    /// <summary>
    /// Starts with an empty handler, so raising the event with no subscribers does not throw.
    /// </summary>
    public event System.Action OnChanged = () => { };

    public bool HasLanguage(LocLang lang)
    {
        return langs.ContainsKey(lang);
    }

    public void Load(string data)
    {
        langs = new Dictionary<LocLang, LangData>();

        // Row 0 is the header; column 0 of each row is the key and column j holds the value for
        // language j-1.
        string[] lines = data.Split('\n');
        string[] langLine = lines[0].Split('\t');

        List<LangData> _langs = new List<LangData>();

        for (int i = 1; i < langLine.Length; i++)
        {
            // Hyphens are removed before a case-insensitive enum parse, so a header such as
            // "en-US" must match a LocLang member named "enUS".
            string lang = langLine[i].Replace("-", Empty);
            LocLang ll;
            try
            {
                ll = (LocLang)Enum.Parse(typeof(LocLang), lang, true);
            }
            catch(Exception)
            {
                throw new Exception(Format("Unknown Language Name \"{0}\" In Localization Data: \"{1}\"", langLine[i], lines[0]));
            }
            LangData _data = new LangData(i - 1, ll);
            // A language listed twice in the header makes Add throw.
            langs.Add(ll, _data);
            _langs.Add(_data);

            // 최초 언어를 기본 언어로 잡음
            if (i == 1)
            {
                DefLang = ll;
                defData = _data;
            }
        }

        // Starts at 1 to skip the header row; rows beginning with "#" or "::" are skipped.
        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i];
            if (line.StartsWith("#") || line.StartsWith("::"))
            {
                continue;
            }
            string[] parts = line.Split('\t');
            if (parts.Length == 0 || string.IsNullOrEmpty(parts[0]))
            {
                continue;
            }
            // Column j goes to the language parsed from header column j, so row
            // "title\tHello\tHola" stores "Hello" in the first language and "Hola" in the second;
            // a key repeated in a later row makes AddCue throw.
            for (int j = 1; j < parts.Length; j++)
            {
                _langs[j - 1].AddCue(parts[0], parts[j]);
            }
        }
        // 어떤 언어가 최초 선택될지 고름
        LocLang selectable = (LocLang)PlayerPrefs.GetInt(PlayerPrefsKey, -1);
        // A stored preference is used as it is; only a value equal to LocLang.unknown falls
        // through to the system language.
        if(selectable == LocLang.unknown)
        {
            // 중국 본토랑 대만이랑 바꿈
            if(Application.systemLanguage == SystemLanguage.Chinese)
            {
                selectable = LocLang.zhs;
            }
            else
            {
                // 현재 지원하는 언어중 유저가 설정한 언어가 있을때 해당 언어로 초기화
                selectable = (LocLang)Application.systemLanguage;
            }
            // The system language is cast by its number, so it only matches when LocLang uses the
            // same number for it; otherwise the first header language is used.
            if (!langs.ContainsKey(selectable))
            {
                selectable = DefLang;
            }
        }
        SetLanguage(selectable);
    }

    public void SetLanguage(LocLang lang)
    {
        // Selecting the current language again does nothing: no save and no OnChanged.
        if (Language == lang)
        {
            return;
        }
        LangData _data;
        if (!langs.TryGetValue(lang, out _data))
        {
            throw new Exception(Format("Localization Language Not Found \"{0}\"", lang));
        }
        Language = lang;
        data = _data;
        PlayerPrefs.SetInt(PlayerPrefsKey, (int)Language);
        Debug.LogFormat("Language \"{0}\"", Language);
        OnChanged();
    }

    public string Get(string key)
    {
        // Before Load has run there is no table, so every lookup returns an empty string.
        if (langs == null)
        {
            return Empty;
        }

        CueData cue;
        if (data.cues.TryGetValue(key, out cue))
        {
            return cue.value;
        }

        // A key missing in the current language is taken from the first header language and a
        // warning is logged; if both lack it, the result is empty.
        if (defData.cues.TryGetValue(key, out cue))
        {
            Debug.LogWarningFormat("Localization Replaced With Default Language \"{0}\"", key);
            return cue.value;
        }

        Debug.LogWarningFormat("Localization Not Found Key \"{0}\"", key);
        return Empty;
    }

    class LangData
    {
        public int index;
        public LocLang lang;

        public Dictionary<string, CueData> cues = new Dictionary<string, CueData>();

        public LangData(int index, LocLang lang)
        {
            this.index = index;
            this.lang = lang;
        }

        public void AddCue(string key, string val)
        {
            cues.Add(key, new CueData(key, val));
        }
    }

    class CueData
    {
        public string key;
        public string value;

        public CueData(string key, string value)
        {
            this.key = key;
            // A literal backslash followed by n in the table becomes a real line break.
            this.value = value.Replace("\\n", "\n");
        }
    }
}
