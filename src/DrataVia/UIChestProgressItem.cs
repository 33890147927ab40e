/*
 * Shows progress toward a chest whose price comes from the backend's vip chest. A slider and a
 * count/price label fill as the player's vip chest count grows, and once the count reaches the
 * price the open button replaces a disabled one. Opening buys chest_<kind> for virtual currency
 * and opens the chest view. Every player-data update refreshes the display.
 */
using DrataVia;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace DrataVia
{
	public class UIChestProgressItem : MonoBehaviour
	{

		[SerializeField]
		protected ChestsType _type;
		[SerializeField]
		protected Button _openBtn;
		[SerializeField]
		private Button _previewBtn;
		[SerializeField]
		private GameObject _unactiveBtn;

		[SerializeField]
		private Slider _progress;
		[SerializeField]
		private Text _progressTxt;

		protected string _kind;
		protected Localization _localization;
		private int progressPrice;

		private void Start()
		{
			_localization = Boot.Localization;
			_localization.OnChanged += UpdateLocalization;

			UpdateLocalization();

			Init();
		}

		protected virtual void Init()
		{
			App.UIManager.Bind(_previewBtn, UIEnums.UIChestProgressItem_PreviewInit, () =>
			{
				App.UI.ChestView.Init(_type, false);
			});

			switch (_type)
			{
				case ChestsType.bronze:
					_kind = "bronze";
					break;
				case ChestsType.silver:
					_kind = "silver";
					break;
				case ChestsType.gold:
					_kind = "gold";
					break;
				case ChestsType.vip:
					_kind = "vip";
					break;
				default:
					break;
			}

			App.UIManager.Bind(_openBtn, UIEnums.UIChestProgressItem_OpenInit, () =>
			{
				App.BuyController.BuyProductForVirtual("chest_" + _kind);
				App.UI.ChestView.Init(_type, true);
			});

			// Both the slider maximum and the unlock threshold come from the vip chest price,
			// whatever this slot's own type is.
			progressPrice = (App.Backend.Chests["vip"].Price as Warship.Models.Prices.ChestPrice).Value;
			_progress.maxValue = progressPrice;

			UpdateProgress();

			// Runs on every update whatever the path; Unity's overloaded null check makes it skip
			// work once this object is destroyed.
			App.Backend.PlayerData.OnUpdate += (string remain) => 
			{
				if (this != null)
				{
					UpdateProgress();
				}
			};
		}

		private void UpdateProgress()
		{
			var vip = App.Backend.PlayerData.Player.Chests.Vip;

			if(vip >= progressPrice)
			{
				// At or above the price the label is capped: 120 with a price of 100 reads
				// 100/100.
				_progressTxt.text = progressPrice.ToString() + "/" + progressPrice.ToString();
				_unactiveBtn.SetActive(false);
				_openBtn.gameObject.SetActive(true);
			}
			else
			{
				_progressTxt.text = vip + "/" + progressPrice.ToString();
				_unactiveBtn.SetActive(true);
				_openBtn.gameObject.SetActive(false);
			}

			// Any nonzero count below 45 shows as 45 on the slider: 10 shows 45, 0 shows 0 and 60
			// shows 60.
			_progress.value = vip < 45 && vip != 0? 45 :vip;
		}

		private void UpdateLocalization()
		{

		}
	}
}
