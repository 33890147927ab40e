/*
 * Base chest slot. On Awake it adds itself to a static total, hooks localization and runs Init.
 * Init binds the preview and open buttons to the chest view, maps the chest type to a kind string
 * and a player-data path, and reads the remaining count. Player-data updates on that path read the
 * count again, show or hide the remaining label, and call OnUpdateRemain so subclasses can swap
 * buttons. OnDestroy removes both subscriptions and takes the slot off the total.
 */
using DrataVia;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace DrataVia
{
	public class UIChestItem : MonoBehaviour
	{
		/// <summary>
		/// Number of live slots; Init passes it to UIManager.Bind as the binding number.
		/// </summary>
		public static int Count
		{
			get
			{
				return _count;
			}
		}

		private static int _count = 0;

		[SerializeField]
		protected ChestsType _type;
		[SerializeField]
		protected Button _openBtn;
		[SerializeField]
		private Button _previewBtn;

		[SerializeField, Space(5)]
		private GameObject _remains;
		[SerializeField]
		private Text _remainsTxt;

		protected string _kind;
		protected int _remain;
		private string _remainPath;

		[SerializeField]
		private string _remainLocCode;

		protected Localization _localization;
		private string _remianTxtLoc;

		private void Awake()
		{
			_count++;

			_localization = Boot.Localization;
			_localization.OnChanged += UpdateLocalization;

			// Localization loads before Init so the format string exists when UpdateRemian first
			// uses it.
			UpdateLocalization();
			Init();
		}

		protected virtual void OnUpdateRemain()
		{
		}

		protected virtual void Init()
		{
			App.UIManager.Bind(_previewBtn, UIEnums.UIChestItem_PreviewInit, () =>
			{
				App.UI.ChestView.Init(_type, false);
			}, null, Count);

			switch (_type)
			{
				case ChestsType.bronze:
					_kind = "bronze";
					_remainPath = "chests/bronze";
					break;
				case ChestsType.silver:
					_kind = "silver";
					_remainPath = "chests/silver";
					break;
				case ChestsType.gold:
					_kind = "gold";
					_remainPath = "chests/gold";
					break;
				case ChestsType.vip:
					_kind = "vip";
					_remainPath = "chests/vip";
					break;
				// An unmapped type leaves _kind and _remainPath null.
				default:
					_remain = 0;
					break;
			}

			App.UIManager.Bind(_openBtn, UIEnums.UIChestItem_OpenInit, () =>
			{
				App.UI.ChestView.Init(_type, true);
			}, null, Count);

			UpdateRemian();

			App.Backend.PlayerData.OnUpdate += OnPlayerDataUpdate;
		}

		protected virtual void OnDestroy()
		{
			App.Backend.PlayerData.OnUpdate -= OnPlayerDataUpdate;
			_localization.OnChanged -= UpdateLocalization;
			_count--;
		}

		private void OnPlayerDataUpdate(string path)
		{
			// Updates for other paths, such as chests/gold on a silver slot, are ignored.
			if (_remainPath != path)
			{
				return;
			}

			UpdateRemian();
		}

		private void UpdateRemian()
		{
			switch (_type)
			{
				case ChestsType.bronze:
					_remain = App.Backend.PlayerData.Player.Chests.Bronze;
					break;
				case ChestsType.silver:
					_remain = App.Backend.PlayerData.Player.Chests.Silver;
					break;
				case ChestsType.gold:
					_remain = App.Backend.PlayerData.Player.Chests.Gold;
					break;
				case ChestsType.vip:
					_remain = App.Backend.PlayerData.Player.Chests.Vip;
					break;
				default:
					_remain = 0;
					break;
			}

			if (_remain > 0)
			{
				_remains.SetActive(true);
				// The localized text is a format string whose {0} receives the count.
				_remainsTxt.text = string.Format(_remianTxtLoc, _remain);
			}
			else
			{
				_remains.SetActive(false);
			}

			OnUpdateRemain();
		}

		private void UpdateLocalization()
		{
			_remianTxtLoc = _localization.Get(_remainLocCode);
			// The label is rewritten even when the count is 0 and the label is hidden.
			_remainsTxt.text = string.Format(_remianTxtLoc, _remain);
		}
	}
}
