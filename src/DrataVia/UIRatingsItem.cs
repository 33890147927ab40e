/*
 * Fills one row of a ratings list with a player's name, score, an optional place number and reward
 * icons. SetData takes a top-list state and a reward, SetUserData takes plain values, and DeInit
 * puts placeholder text back and clears the reward slots.
 */
using System;
using Common.Models.Reward;
using Common.Models.Top;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
	public class UIRatingsItem : BaseUI
	{
		[SerializeField] private GameObject selected;
		[SerializeField] private Image      iconPlace;
		[SerializeField] private Text       textPlace;
		[SerializeField] private Text       player;
		[SerializeField] private UIResorceView resorces;
		[SerializeField] private Text       points;

		public void DeInit()
		{
			if(textPlace != null)
				textPlace.text = String.Empty;
			
			player.text = "---";
			points.text = "---";
			resorces.DeInit();
			
		}

		public void SetData(int                      place, PlayerTopState state,
		                    Reward reward)
		{
			Enable();
			
			player.text = state.Name;
			points.text = state.Score.ToString();

			// Only indexes above 9 get a text place, shown one-based: place 10 displays "11" and
			// hides the place icon, while lower places leave both as they are.
			if (place > 9)
			{
				if(textPlace != null)
				{	
					textPlace.text = (place + 1).ToString();
					textPlace.gameObject.SetActive(true);
				}
				iconPlace.gameObject.SetActive(false);
			}


			if ( reward == null)
			{
				resorces.DeInit();
				return;
			}

			// Each sub-reward goes into the next free slot of the resource view, which is not
			// cleared first, so slots filled by an earlier call stay until DeInit.
			if (reward.Type == "and")
			{
				var andReward = reward as AndReward;
				for (var i = 0; i < andReward.Rewards.Count; i++)
				{
					var rwView = andReward.Rewards[i] as IRewardView;
					resorces.View(rwView.GetValue().ToString(), rwView.GetIcon());
				}
			}
			else
			{
				var rwView = reward as IRewardView;
				if (rwView == null)
				{
					resorces.DeInit();
					return;
				}
				
				resorces.View(rwView.GetValue().ToString(),
					rwView.GetIcon());
			}
		}

		public void SetUserData(string place, string name, int score)
		{
			Enable();
			textPlace.text = place;
			player.text    = name;
			points.text    = score.ToString();
		}
	}
}
