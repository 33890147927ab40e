/*
 * Premium offer popup on a plain MonoBehaviour. Start loads the localized strings, fills the
 * price, duration and bonus texts from the first two premium products and mode 1, and binds back,
 * close and the two buy buttons. Buying either product starts the purchase with BuySuccess as its
 * callback and at once destroys the panel and unbinds all four buttons. BuySuccess logs the
 * premium length in minutes, read from the remembered product.
 */
using DrataVia;
using UnityEngine;
using UnityEngine.UI;

public class UIPopUpPremium : MonoBehaviour
{

    [Header("Panel to Destroy")]
    public GameObject thisPanel;

    [Header("Buttons")]

    public Tapper buy10DaysPremium;
    public Tapper buy30DaysPremium;

    public UnityEngine.UI.Button backButton;
    public UnityEngine.UI.Button closeButton;

    [Header("Text Fields")]

    public Text _10DaysTxt;
    public Text _30DaysTxt;

    [Space(5)]
    public Text percentsSilverAndExp;

    [Space(5)]
    public Text buy10DaysPremiumTxt;
    public Text buy30DaysPremiumTxt;

    private int silverRate;
    private int expRate;

    private Localization _localization;
    private string _daysLoc;
    private string _statsLoc;
    private string _headerLoc;

    /// <summary>
    /// Remembered so that BuySuccess, which takes no arguments, can read the reward of the product
    /// being bought.
    /// </summary>
    ProductData productData;

    private void Start()
    {
        _localization = Boot.Localization;
        _localization.OnChanged += UpdateLocalization;
        // The localized strings must be loaded before UpdateTxtFunc uses them as format strings.
        UpdateLocalization();

        UpdateTxtFunc();

        App.UIManager.Bind(backButton, UIEnums.UIPopUpPremium_BackButton, Clean);
        App.UIManager.Bind(closeButton, UIEnums.UIPopUpPremium_CloseButton, Clean);

        App.UIManager.Bind(buy10DaysPremium, UIEnums.UIPopUpPremium_Buy10DaysPremium, Buy10premiumFunc);
        App.UIManager.Bind(buy30DaysPremium, UIEnums.UIPopUpPremium_Buy30DaysPremium, Buy30premiumFunc);
    }

    private void UpdateLocalization()
    {
        _daysLoc = _localization.Get("popup_premium_time");
        _statsLoc = _localization.Get("popup_premium_stats");
    }

    private void Clean()
    {
        Destroy(thisPanel);
        
        App.UIManager.UnBind(UIEnums.UIPopUpPremium_BackButton);
        App.UIManager.UnBind(UIEnums.UIPopUpPremium_CloseButton);
        App.UIManager.UnBind(UIEnums.UIPopUpPremium_Buy10DaysPremium);
        App.UIManager.UnBind(UIEnums.UIPopUpPremium_Buy30DaysPremium);
    }

    private void Buy10premiumFunc()
    {
        productData = App.Purchaser.Premiums[0];
        App.Purchaser.Buy(productData, BuySuccess);

        // Clean runs straight after Buy is called, not after success, so the popup closes while
        // the purchase is still pending and productData stays set for BuySuccess.
        Clean();
    }

    private void BuySuccess()
    {
        int sec = ((Warship.Models.Rewards.PremiumReward)productData.item.Reward).Value;
        // The reward value is in seconds; 864000 seconds becomes 14400 minutes.
        int mins = sec / 60;

        AnalyticsData.PremiumAdd(mins);
    }

    private void Buy30premiumFunc()
    {
        productData = App.Purchaser.Premiums[1];
        App.Purchaser.Buy(productData, BuySuccess);

        Clean();
    }

    private void UpdateTxtFunc()
    {
        var modeData = App.Backend.Modes[1];
        var premiumMult = Common.Client.Extension.RewardHelper.GetBattleMultiplier(modeData, App.Backend.IsPremium);

        // The multipliers are scaled by 10000 and truncated to int before being formatted into
        // "popup_premium_stats"; 0.5 becomes 5000.
        silverRate = (int)(premiumMult.Silver * 10000d);
        expRate = (int)(premiumMult.Experience * 10000d);

        percentsSilverAndExp.text = string.Format(_statsLoc, silverRate, expRate);

        buy10DaysPremiumTxt.text = App.Purchaser.Premiums[0].localizedPriceString;
        buy30DaysPremiumTxt.text = App.Purchaser.Premiums[1].localizedPriceString;

        // The period in seconds is divided down by integer steps to whole days; 864000 gives 10.
        _10DaysTxt.text = $"{App.Purchaser.Premiums[0].GetPeriod() / 60 / 60 / 24} {_daysLoc} ";
        _30DaysTxt.text = $"{App.Purchaser.Premiums[1].GetPeriod() / 60 / 60 / 24} {_daysLoc} ";
    }

    private void OnDestroy()
    {
        // Only the two buy buttons are unbound here, while Clean unbinds all four. _localization
        // is set only in Start, hence the null check before unsubscribing.
        App.UIManager.UnBind(UIEnums.UIPopUpPremium_Buy10DaysPremium);
        App.UIManager.UnBind(UIEnums.UIPopUpPremium_Buy30DaysPremium);
        if (_localization != null)
            _localization.OnChanged -= UpdateLocalization;
    }
}
