/*
 * Shows a dialog for a top-rating award. It builds the reward from player data, flattens an "and"
 * reward into its child reward views, and formats a localized description. The dialog's close
 * callback then advances the message queue.
 */
using System;
using System.Collections.Generic;
using Common.Models.Reward;
using DrataVia;
using UnityEngine;
using UnityEngine.Events;
using Warship.Models.Messages;

public class TopAwardMessageView : TopAwardMessage, IMessageView
{
    public void ShowDialogWindow()
    {
        Reward reward = Reward(DrataVia.App.Backend.PlayerData);

        List<IRewardView> listView = new List<IRewardView>();
        // Only one level is flattened. Each child is cast with "as", which yields null for any
        // reward that does not implement IRewardView.
        if (reward.Type == "and")
        {
            AndReward rewardTemp = reward as AndReward;
            for (int i = 0; i < rewardTemp.Rewards.Count; i++)
            {
                listView.Add(rewardTemp.Rewards[i] as IRewardView);
            }
        }
        else
        {
            listView.Add(reward as IRewardView);
        }
        // Prize is shown as Prize + 1, so Prize 0 appears as place 1. The top name is localized
        // from "ratings_top_" + Top and wrapped in quotes.
        var description = string.Format(Boot.Localization.Get("top_rating_reward_description"), Prize + 1 , "\"" +Boot.Localization.Get("ratings_top_"+Top) + "\"" );
        DrataVia.App.UI.DialogWindow.ShowRewardMessage(description, listView,()=> 
        {
            DrataVia.App.UI.MessageContoller.NextMessage();
        });
    }
}
