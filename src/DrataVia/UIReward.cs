/*
 * Runs the post-battle reward screen. OnSpawn binds the four buttons and collects the reward cells
 * under itemsBox. OnShow records the battle in session data, sets the titles, damage, kills and
 * morale texts, and fills the cells from BackendEx.CalcRewards. Each collect path raises
 * CollectReward and then reports every positive currency to analytics, using a second CalcRewards
 * call on the same match damage and kills. The premium purchase path does this only from the
 * purchase callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
	public class UIReward : BaseUI
	{
		// ReSharper disable FieldCanBeMadeReadOnly.Local
		[SerializeField] private Button collectNormal;
		[SerializeField] private Button collectGetPrem;
		[SerializeField] private Button collectPremium;
		[SerializeField] private Button toStats;
		[SerializeField] private GameObject titleDefeat;
		[SerializeField] private GameObject titleVictory;
		[SerializeField] private Text damage;
		[SerializeField] private Text kills;
		[SerializeField] private Text morale;
		[SerializeField] private Transform itemsBox;
		// ReSharper restore FieldCanBeMadeReadOnly.Local

		private List<UIRewardItem> items = new List<UIRewardItem>();

		protected override void OnSpawn()
		{
			App.UIManager.Bind(collectNormal, UIEnums.UIReward_collectNormal, () =>
			{
				App.EventsManager.Raise(EventLogic.CollectReward);

				this.HandleCollectReward();

			});
			
			// OnShow sets this button's visibility again on every show, so this only matters
			// before the first show.
			if(App.Backend.IsPremium)
				collectNormal.gameObject.SetActive(false);
			
			App.UIManager.Bind(collectGetPrem, UIEnums.UIReward_collectGetPrem, this.ClickCollectGetPremium);

			App.UIManager.Bind(collectPremium, UIEnums.UIReward_collectPremium, () =>
			{
				// Sets the UI state to Unknown before the event is raised, without changing which
				// panels are shown.
				App.UI.ResetState();
				App.EventsManager.Raise(EventLogic.CollectReward);

				this.HandleCollectReward();

			});

			App.UIManager.Bind(toStats, UIEnums.UIReward_toStats, this.ShowStatistics);
				

			// Fills items from the children of itemsBox; OnShow reads positions 0 to 4 of this
			// list, so their order decides which cell shows which reward.
			this.itemsBox.GetComponentsInChildren(this.items);
		}

		private void HandleCollectReward()
		{
			var result = BackendEx.CalcRewards(App.Match.Damage, App.Match.Kills);

			var from = "battle_reward";
			var item = "battle_reward";

            if (result.money.Point > 0)
            {
                // Value is negated, so 50 points are reported as -50; gold and silver below follow
                // the same pattern.
                var price = new Common.Models.Price.MoneyPrice
                {
                    Kind = "point",
                    Value = -result.money.Point,
                    Type = "money"
                };

                AnalyticsData.ChangeMoney(from, item, price, this.name);
            }
            
            if (result.money.Gold > 0)
            {
                var price = new Common.Models.Price.MoneyPrice
                {
                    Kind = "gold",
                    Value = -result.money.Gold,
                    Type = "money"
                };

                AnalyticsData.ChangeMoney(from, item, price, this.name);
            }

            if (result.money.Silver > 0)
            {
                var price = new Common.Models.Price.MoneyPrice
                {
                    Kind = "silver",
                    Value = -result.money.Silver,
                    Type = "money"
                };

                AnalyticsData.ChangeMoney(from, item, price, this.name);
            }
		}
		
		private void ShowStatistics()
		{
			App.UI.ShowTableReward();
		}

		private void ClickCollectGetPremium()
		{
            if (App.TutorialHandler.IsActive)
				return;

			// Buys the first entry of Premiums; the reward is collected only when Buy invokes the
			// callback.
			App.Purchaser.Buy(App.Purchaser.Premiums[0], () => 
			{
				App.EventsManager.Raise(EventLogic.CollectReward);

				this.HandleCollectReward();

			});
		}

		protected override void OnShow()
		{
            Debug.Log($" SHOW REWARD");
            
			// Each call of OnShow counts one more battle and stores the finishing place.
			App.Backend.SsesionData.Battle.IncrementBattle(App.Match.Result == BattleResult.Victory);
			App.Backend.SsesionData.Battle.SetLastBattlePlace(App.Match.PlayerPlaceOnFinish);

			this.titleDefeat.gameObject.SetActive(App.Match.Result != BattleResult.Victory);
			this.titleVictory.gameObject.SetActive(App.Match.Result == BattleResult.Victory);

			this.damage.text = App.Match.Damage.ToString();
			this.kills.text = App.Match.Kills.ToString();
			
			// A multiplier of 1.25 gives 25 and the text "+25%"; 1.0 gives 0 and the text "0".
			var mult = Mathf.RoundToInt((float) (App.Backend.GetMoraleMult() - 1) * 100.0f);
			this.morale.text = mult == 0 ? "0" : $"+{mult}%";

			this.collectNormal.gameObject.SetActive(!App.Backend.IsPremium);
			this.collectGetPrem.gameObject.SetActive(!App.Backend.IsPremium);
			this.collectPremium.gameObject.SetActive(App.Backend.IsPremium);

			// All cells are hidden first, so only positive rewards reappear.
			for (var i = 0; i < this.items.Count; i++)
				this.items[i].Disable();

			var data = BackendEx.CalcRewards(App.Match.Damage, App.Match.Kills);


			var num = 0;
			
			if (data.exp > 0)
				this.items[num].SetExp(data.exp);
			// num moves on whether or not a reward was shown, so each kind keeps a fixed cell:
			// experience 0, silver 1, gold 2, points 3, chests 4. A zero reward leaves a gap
			// instead of shifting the rest.
			num++;
			
			
			if (data.money.Silver > 0)
				this.items[num].SetMoneySilver(data.money.Silver);
			
			num++;

			if (data.money.Gold > 0)
				this.items[num].SetMoneyGold(data.money.Gold);
			
			num++;
			
			if (data.money.Point > 0)
				this.items[num].SetMoneyPoints(data.money.Point);
			
			num++;
			
			if (data.chests.Silver > 0)
				this.items[num].SetChestSilver(data.chests.Silver);
		}
	}
}
