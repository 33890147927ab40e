/*
 * Popup that shows the corsair patent's daily gold strip and lets the player claim today's gold.
 * Awake loads the localized strings and binds the two buttons, so InitCorsairTakeGoldFunc must run
 * after it. That call reads the award count and the gold value from the backend, sizes the frame
 * and spawns one day box per patent day. The take button claims through the 7-day or 21-day award
 * action, chosen by the stored type, and then destroys the panel. OnDestroy drops both UI bindings
 * and the localization handler.
 */
using UnityEngine;
using UnityEngine.UI;
using DrataVia;

public class CorsairTakeGold : MonoBehaviour
{
    [Header("Buttons")]
    public Button backButton;
    public Tapper takeItButton;

    [Header("Text Fields")]
    public Text dividerText;

    [Header("Transform Fields")]
    public GameObject thisPanel;
    public Transform mainFrame;

    [Header("Data Section")]
    public GameObject corsairDailyBox; 
    public Sprite goldIcon;
    public Sprite activeFrame;

    private System.Collections.Generic.List<GameObject> boxes;
    /// <summary>
    /// Zero-based index of today's box: patent length minus the player's award Amount. With 7 and
    /// an Amount of 5 it is 2, which is the third box, labelled day 3.
    /// </summary>
    private int currentDay;
    private int GoldAmount;
    private int CurrentType;
    private Localization _localization;
    private string _descriptionLoc;
    private string _dayLoc;

    private void Awake()
    {
        _localization = Boot.Localization;
        _localization.OnChanged += UpdateLocalization;
        UpdateLocalization();
        App.UIManager.Bind(backButton, UIEnums.CorsairTakeGold_CleanPopUp, CleanPopUp);
        App.UIManager.Bind(takeItButton, UIEnums.CorsairTakeGold_TakeItFunc, TakeItFunc);
    }

    private void UpdateLocalization()
    {
        _descriptionLoc = _localization.Get("patent_gold_description");
        _dayLoc = _localization.Get("patent_gold_day");
    }

    /// <summary>
    /// Only lengths 7 and 21 are handled. Any other value leaves GoldAmount and currentDay as they
    /// were, which is zero on a fresh popup.
    /// </summary>
    private void CurrenPatentDay(int _typeofPatent)
    {
        //Определяет текущий день патента от длительности патента

        if(_typeofPatent == 7)
        {
            int d = App.Backend.PlayerData.Player.Awards.Corsair7.Amount;
            GoldAmount = (App.Backend.Awards.Corsair7.Reward as Common.Models.Reward.MoneyReward).Value;
            currentDay = _typeofPatent - d;
        }

        if(_typeofPatent == 21)
        {
            int d = App.Backend.PlayerData.Player.Awards.Corsair21.Amount;
            GoldAmount = (App.Backend.Awards.Corsair21.Reward as Common.Models.Reward.MoneyReward).Value;
            currentDay = _typeofPatent - d;
        }
    }

    /// <summary>
    /// Keeps the frame's width and sets its height to 100 for the 7-day strip or 270 for the 21-day
    /// strip. Other lengths leave the size unchanged.
    /// </summary>
    private void SetFrameHeight(int _typeofPatent)
    {
        if(_typeofPatent == 7)
        {
            var tmp = mainFrame as RectTransform;
            tmp.sizeDelta = new Vector2(tmp.sizeDelta.x,100.0f);
        }

        if(_typeofPatent == 21)
        {
            var tmp = mainFrame as RectTransform;
            tmp.sizeDelta = new Vector2(tmp.sizeDelta.x,270.0f);
        }
    }

    public void SetDividerTxt()
    {
        // The {0} in the localized format receives the gold amount. The text is built once, so a
        // later language change refreshes the stored strings but not this label.
        dividerText.text = string.Format(_descriptionLoc, GoldAmount);
    }

    public void InitCorsairTakeGoldFunc(int _typeofPatent)
    {
        // Order matters: the day and the gold must be computed before the text and boxes that use
        // them.
        CurrentType = _typeofPatent;
        CurrenPatentDay(_typeofPatent);
        SetDividerTxt();
        SetFrameHeight(_typeofPatent);


        // Box i is labelled day i+1. The box at currentDay gets the active highlight, and later
        // days fade to 0.7 alpha, which needs a CanvasGroup on the prefab.
        for(int i = 0; i < _typeofPatent; ++i)
        {
            var curBox = Instantiate(corsairDailyBox, mainFrame);
            var curBoxData = curBox.GetComponent<CorsairDailyBox>();
            curBoxData.dayText.text = string.Format(_dayLoc, i + 1);

            if(i == currentDay)
            {
                curBoxData.activeIcon.gameObject.SetActive(true);
            }

            if( i > currentDay)
            {
                var tmpObj = curBox.GetComponent<CanvasGroup>();
                tmpObj.alpha = 0.7f;
            }
        }
    }

    private void CleanPopUp()
    {
        Destroy(thisPanel);
    }

    private void TakeItFunc()
    {
        Debug.LogFormat("Текущий тип патента корсара {0} дней",CurrentType);

        // Any stored type other than 7 claims through the 21-day action.
        if(CurrentType == 7)
        {
            var result = App.Backend.Actions.Awards.Corsair7.TakeReward(App.Backend.PlayerData);
            Debug.Log("Забираю золото корсара " + result);
        }
        else
        {
            var result = App.Backend.Actions.Awards.Corsair21.TakeReward(App.Backend.PlayerData);
            Debug.Log("Забирую золото корсара " + result);
        }

        // The panel is destroyed whatever the claim returns, and OnDestroy then releases the
        // bindings.
        CleanPopUp();
    }

    private void OnDestroy()
    {
        App.UIManager.UnBind(UIEnums.CorsairTakeGold_CleanPopUp);
        App.UIManager.UnBind(UIEnums.CorsairTakeGold_TakeItFunc);
        _localization.OnChanged -= UpdateLocalization;
    }
}
