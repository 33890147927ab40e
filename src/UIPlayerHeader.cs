/*
 * Header bar showing the player's name, rank icon, level and experience progress. It redraws
 * through InitPlayerPanel on spawn and whenever any of seven battle, menu, level, reward or stats
 * events fires, and OnDestroy removes the same seven subscriptions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DrataVia;

public class UIPlayerHeader : BaseUI
{
    public Text playerName;
    public Text rank;
    public Image rankicon;
    public Text experience;
    public Image progressBar;
    public Tapper showProfile;

    private Localization _localization;
    private string _levelLoc;

    protected override void OnSpawn()
    {
        base.OnSpawn();
        _localization = Boot.Localization;
        _localization.OnChanged += UpdateLocalization;
        
        App.EventsManager.Subscribe(EventLogic.ExitFromBattle, OnPlayerInfoChanged);
        App.EventsManager.Subscribe(EventLogic.ExitFromBattleByGameClose, OnPlayerInfoChanged);
        App.EventsManager.Subscribe(EventLogic.ExitFromStuckRoom, OnPlayerInfoChanged);
        App.EventsManager.Subscribe(EventLogic.NewLevel, OnPlayerInfoChanged);
        App.EventsManager.Subscribe(EventLogic.InMenu, OnPlayerInfoChanged);
        App.EventsManager.Subscribe(EventLogic.CollectReward, OnPlayerInfoChanged);
        App.EventsManager.Subscribe(EventLogic.PlayerStatsUpdate, OnPlayerInfoChanged);
        
        // The level label text must be loaded before InitPlayerPanel formats the rank line.
        UpdateLocalization();
        InitPlayerPanel();
    }

    private void OnPlayerInfoChanged(object sender, EventArgsGeneric<object[]> e)
    {
        InitPlayerPanel();
    }

    private void OnDestroy()
    {
        App.EventsManager.UnSubscribe(EventLogic.ExitFromBattle, OnPlayerInfoChanged);
        App.EventsManager.UnSubscribe(EventLogic.ExitFromBattleByGameClose, OnPlayerInfoChanged);
        App.EventsManager.UnSubscribe(EventLogic.ExitFromStuckRoom, OnPlayerInfoChanged);
        App.EventsManager.UnSubscribe(EventLogic.NewLevel, OnPlayerInfoChanged);
        App.EventsManager.UnSubscribe(EventLogic.InMenu, OnPlayerInfoChanged);
        App.EventsManager.UnSubscribe(EventLogic.CollectReward, OnPlayerInfoChanged);
        App.EventsManager.UnSubscribe(EventLogic.PlayerStatsUpdate, OnPlayerInfoChanged);
        if (_localization != null)
            _localization.OnChanged -= UpdateLocalization;
    }

    private void UpdateLocalization()
    {
        _levelLoc = _localization.Get("main_header_level");
        // Player level is zero-based, so the label shows it plus one.
        var currentLevel = App.Backend.PlayerLevel + 1;
        rank.text = string.Format("{0} {1}", _levelLoc, currentLevel);
    }
    
    public void InitPlayerPanel()
    {
        int currentLevel = App.Backend.PlayerLevel + 1;
        // Beyond the last level the index is clamped to the last entry; with no levels at all, the
        // panel is left untouched.
        if (currentLevel >= App.Backend.Levels.Count)
        {
            if (App.Backend.Levels.Count == 0)
                return;
            currentLevel = App.Backend.Levels.Count - 1;
        }
        
        App.UIManager.Bind(showProfile, UIEnums.UIPlayerHeader_ShowProfile, App.UI.ShowProfile);
        int currentXP = App.Backend.PlayerData.Player.Experience;
        int maxlevel = App.Backend.Levels[currentLevel].Exp;
        int startlevel;
        // At player level 0, progress is measured from zero experience instead of from the
        // previous level's threshold.
        if (App.Backend.PlayerLevel != 0)
        {
            startlevel = App.Backend.Levels[currentLevel - 1].Exp;
        }
        else
        {
            startlevel = 0;
        }

        rankicon.sprite = App.ViewData.RankIcon(App.Backend.PlayerLevel);
        playerName.text = App.Backend.PlayerName;
        // Unlike UpdateLocalization, this uses the clamped index, so past the last level the label
        // shows the last index.
        rank.text = string.Format("{0} {1}", _levelLoc, currentLevel);
        experience.text = string.Format(" {0}/{1}", currentXP, maxlevel);
        float currentProcent = (currentXP - startlevel);
        float fullProcent = (maxlevel - startlevel);
        // With level thresholds 0, 100 and 250, player level 1 and 175 experience, this is (175 -
        // 100) / (250 - 100) = 0.5.
        progressBar.fillAmount = currentProcent / fullProcent;
    }
}
