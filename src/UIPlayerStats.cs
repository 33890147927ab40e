/*
 * Profile screen showing the name, the id, the rank, experience points, battle stats and accuracy,
 * plus a copy-id button and a Google account button. The bindings are made once in OnSpawn, and
 * each show refreshes the stats and the label texts. The account button flips the stored
 * IsGoogleAuth flag. Signing out happens at once. Signing in saves the flag, reinitializes the
 * backend, and waits for ReInitialized to send analytics and refresh the label.
 */
using DrataVia;
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerStats : BaseUI
{
    #region Caching variables

    [SerializeField] private Button btnBack;
    [SerializeField] private Button btnClose;

    [SerializeField] private Text textName;
    [SerializeField] private Image iconRank;
    [SerializeField] private LocText textRank;
    [SerializeField] private Text textPoints;

    [SerializeField] private Text textWins;
    [SerializeField] private Text textKills;
    [SerializeField] private Text textDamage;
    [SerializeField] private Text textBattles;
    [SerializeField] private Text textAccuracy;

    [SerializeField] private Button _btnAccount;
    [SerializeField] private Text _textAccount;

    [SerializeField] private Button btnCopyPlayerId;
    [SerializeField] private Text textCopyPlayerId;
    [SerializeField] private Text textPlayerId;
    [SerializeField] private Text textPlayerIdLabel;
    
    #endregion

    protected override void OnSpawn()
    {
        App.UIManager.Bind(btnBack, UIEnums.UIPlayerStats_BtnBack, App.UI.HideProfile);
        App.UIManager.Bind(btnClose, UIEnums.UIPlayerStats_BtnClose, App.UI.HideProfile);
        App.UIManager.Bind(_btnAccount, UIEnums.UIPlayerStats_Account, OnAccountClick);

        App.UIManager.Bind(btnCopyPlayerId, UIEnums.UIPlayerStats_BtnCopyPlayerId, OnBtnCopyPlayerId);

        UpdateAccState();
    }

    /// <summary>
    /// The label offers unsubscribe while the flag is set and subscribe otherwise.
    /// </summary>
    private void UpdateAccState()
    {
        if (Settings.Inst.IsGoogleAuth.Bool)
        {
            _textAccount.text = Boot.Localization.Get("player_profile_btn_account_unsubscribe");
        }
        else
        {
            _textAccount.text = Boot.Localization.Get("player_profile_btn_account_subscribe");
        }
    }
    
    private void OnAccountClick()
    {
        if (Settings.Inst.IsGoogleAuth.Bool)
        {
            App.Backend.SignOut();
            // The flag is cleared and saved after SignOut so the signed-out state persists.
            Settings.Inst.IsGoogleAuth.SetBool(false);
            Settings.Inst.IsGoogleAuth.Save();
            UpdateAccState();
            
            AnalyticsData.Event("social_connect", new System.Collections.Generic.Dictionary<string, object> { { "social_name", "google" }, { "action", "disconnect" } });
        }
        else
        {
            // The flag is set and saved before ReInitialize is called, so the label switches at
            // once, before reinitialization finishes.
            Settings.Inst.IsGoogleAuth.SetBool(true);
            Settings.Inst.IsGoogleAuth.Save();
            UpdateAccState();
            // The handler is attached before the call so the event cannot be raised before it is
            // listening.
            App.Backend.ReInitialized += OnReInitialized;
            App.Backend.ReInitialize();
        }
    }

    private void OnReInitialized(object sender, System.EventArgs e)
    {
        Debug.Log("%%%%%%%%%%%%%%%%%%%%%%  REINITED");
        // The handler removes itself on its first run, so a later reinitialization started
        // elsewhere does not log another connect event.
        App.Backend.ReInitialized -= OnReInitialized;
        AnalyticsData.Event("social_connect", new System.Collections.Generic.Dictionary<string, object> { { "social_name", "google" }, { "action", "connect" } });
        UpdateAccState();
    }

    protected override void OnShow()
    {
        UpdateStats();
        // UpdateAccount always writes the unsubscribe label, so UpdateAccState must run after it
        // to put back the text that matches the flag.
        UpdateAccount();
        UpdateAccState();
    }

    private void UpdateAccount()
    {
        _textAccount.text = Boot.Localization.Get("player_profile_btn_account_unsubscribe");

        textPlayerIdLabel.text = Boot.Localization.Get("player_profile_player_id");
        textCopyPlayerId.text = Boot.Localization.Get("player_profile_btn_copy_player_id");
    }

    private void UpdateStats()
    {
        var stats = App.Backend.PlayerData.Player.Statistics;
        textName.text = App.Backend.PlayerData.Player.Name;
        textPlayerId.text = App.Backend.PlayerData.Player.Id;
        iconRank.sprite = App.ViewData.RankIcon(App.Backend.PlayerLevel);
        // The rank tag shows PlayerLevel + 1, so level 0 is shown as "1", while RankIcon takes the
        // raw level.
        textRank.SetTags((App.Backend.PlayerLevel + 1).ToString());

        textWins.text = stats.Wins.ToString();
        textKills.text = stats.Kills.ToString();
        textDamage.text = stats.Damage.ToString();
        textBattles.text = stats.Battles.ToString();

        // Accuracy is hits divided by shots times 100, rounded to 2 places; 37 hits from 120 shots
        // gives 30.83%. With zero shots it shows 0% without dividing.
        if (App.Match.Shoots.Int != 0)
        {
            var result = System.Math.Round((double)(App.Match.Hits.Float / App.Match.Shoots.Float * 100f), 2);
            textAccuracy.text = result + "%";
        }
        else
        {
            textAccuracy.text = "0%";
        }

        int curPoints = App.Backend.PlayerData.Player.Experience;
        int nextLevel = App.Backend.PlayerLevel + 1;
        // When there is no entry for the next level in Levels, only the current points are shown;
        // otherwise the text reads current/needed, such as 450/600.
        if (nextLevel >= App.Backend.Levels.Count)
        {
            textPoints.text = curPoints.ToString();
        }
        else
        {
            int needPoints = App.Backend.Levels[nextLevel].Exp;
            textPoints.text = $"{curPoints}/{needPoints}";
        }
    }

    private void OnBtnCopyPlayerId()
    {
        GUIUtility.systemCopyBuffer = App.Backend.PlayerData.Player.Id;
        // Reads the buffer back so the log shows what it actually holds after the copy.
        Debug.Log($"PlayerId probably have been copied to the buffer. playerId = {App.Backend.PlayerData.Player.Id}, buffer = {GUIUtility.systemCopyBuffer}");

        App.UI.DialogWindow.ShowMessage(Boot.Localization.Get("player_profile_player_id_copied_message"));
    }
}
