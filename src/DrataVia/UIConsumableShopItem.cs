/*
 * Shop tile for a consumable bought with in-game currency. On Start it reads the price and reward
 * prepared by the base Init and looks up the consumable's amount and duration, except for bombs.
 * It then fills the localized name, description and remaining-count texts. The remaining count
 * comes from the player's stock for the chosen type and is refreshed after each Buy and each
 * re-enable, while a localization change rebuilds every text.
 */
using UnityEngine;
using UnityEngine.UI;
using Warship.Runtime.Data;
namespace DrataVia
{	
	public class UIConsumableShopItem : UIInternalBuyObject
	{
		enum _consumableType
		{
			RepeatHull,
			RepeatSail,			
			SpeedBuff,		
			Bombs,					
		}
		
		[SerializeField]
		Text _priceTxt,_offerNameTxt,_descriptionTxt,_remainsTxt;
		
		[SerializeField]
		_consumableType _type;
		//Localization
		[Header("Localization")]
		[SerializeField]
		string _descriptionLocCode;
		[SerializeField]
		string _nameLocCode;
		[SerializeField]
		string _remainLocCode;		
		
		IRewardView _reward;
		
		bool _init;
		
		int _remain;
		int _amount;
		int _duration;
		string _count;
		string _remianTxtLoc;
		
		void Start()
		{
			Init();
		}
		
		/// <summary>
		/// OnEnable can run before Start, while the product has not been read yet, so the refresh
		/// waits for _init.
		/// </summary>
		void OnEnable()
		{	
			if(!_init)
			{
				return;
			}
			
			UpdateRemains();			
		}
		
		void OnDestroy()
		{
			if(_init)
			{
				_localization.OnChanged -= UpdateLocalization;
			}
		}
		
		protected override void Init()
		{
			base.Init();
			
			_reward = _product.Reward as IRewardView;			
			
			_priceTxt.text = _price.Value.ToString();									
			
			// Quantity prefix for the offer name: a reward value of 3 gives "3 Name", while a
			// value of 1 or less leaves it empty, so the name starts with a single space.
			_count = _reward.GetValue() > 1 ? _reward.GetValue().ToString() : string.Empty;
			
			if(_type != _consumableType.Bombs)
			{
				// Takes the first consumable resource whose name contains the reward kind; its
				// Amount and Duration fill the description's {0} and {1} placeholders.
				ConsumableResource c = App.Backend.Resources.Consumables.Find(x => x.Name.Contains(_reward.GetKind()));
				_amount = c.Amount;
				_duration = c.Duration;
			}
			
			// Subscribed once here; removed on destroy.
			_localization.OnChanged += UpdateLocalization;
			UpdateLocalization();
			
			UpdateRemains();	
			_init = true;
		}	
		
		protected override void Buy()
		{
			base.Buy();
			UpdateRemains();
		}
				
		void UpdateRemains()
		{
			switch(_type)
			{
				case _consumableType.RepeatHull:
					_remain = App.Backend.PlayerData.Player.Consumables.Plank;	
					break;
				case _consumableType.RepeatSail:
					_remain = App.Backend.PlayerData.Player.Consumables.Sailcloth;		
					break;
				case _consumableType.SpeedBuff:
					_remain = App.Backend.PlayerData.Player.Consumables.SpeedBuff;		
					break;
				case _consumableType.Bombs:
					_remain = App.Backend.PlayerData.Player.Ammo.Bomb;		
					break;
				default:
					_remain = 0;
					break;
			}
			
			_remainsTxt.text = string.Format(_remianTxtLoc,_remain);			
		}
		
		void UpdateLocalization()
		{
			string desctiptLoc = _localization.Get(_descriptionLocCode);									
			if(_type != _consumableType.Bombs)
			{				
				_descriptionTxt.text = string.Format(desctiptLoc, _amount, _duration);				
			}
			else
			{
				_descriptionTxt.text = desctiptLoc;													
			}
			
			_offerNameTxt.text = _count + " " + _localization.Get(_nameLocCode);
			// The remains format is cached here for UpdateRemains to reuse, so UpdateLocalization
			// has to run before the first UpdateRemains, as Init orders it.
			_remianTxtLoc = _localization.Get(_remainLocCode);
			_remainsTxt.text = string.Format(_remianTxtLoc,_remain);	
		}
	}
}
