/*
 * Sale offer tile bought through the external purchase flow. It hides itself when the product's
 * condition fails at Init, and again whenever player data updates and the condition turns false.
 * The reward is read as an AndReward: with several parts, a ship part fills the main name, rank
 * and type icon, and every other part spawns an extra item row. With one part, the row area is
 * hidden and the tile is narrowed to width 412. The tile is finally placed among its siblings by
 * the product's sort value.
 */
using Common.Models.Reward;
using Common.Models.Data;
using Common.Models.Results;
using Warship.Models.Data.Ship;
using Warship.Models.Data;
using UnityEngine;
using UnityEngine.UI;
using System;
namespace DrataVia
{	
	public class UISalesShopProduct : UIExternalBuyObject
	{			
		[SerializeField]
		bool _special;		
		[SerializeField]
		GameObject _specialBorder,_specialText;
		
		
		[SerializeField]
		Image _mainImage;
		[SerializeField]
		Text _mainName;
		[SerializeField]
		Image _mainRangImage;
		[SerializeField]
		Text _mainRang;
		
		[SerializeField]
		GameObject _additional;
		[SerializeField]
		Transform _additionalList;				
		
		[SerializeField]
		Text _price,_oldPrice,_bonusView;
		
		[SerializeField]
		GameObject _shipInfo;
		
		[SerializeField]
		GameObject _shipPremium;
		
		bool _ship;
		
		public UISalesShopProduct()
		{
			
		}		
		
		void Start()
		{
			Init();
		}
		
		protected override void Init()
		{
			base.Init();
			
			//Проверка - нужно ли вообще показывать это предложение
			bool f = _product.GetConditionResult();
			if(!f)
			{
				gameObject.SetActive(false);
				return;
			}			
			// The this != null check relies on Unity's overloaded equality, which reports a
			// destroyed component as null, so the handler leaves a tile that no longer exists
			// untouched.
			App.Backend.PlayerData.OnUpdate += (path) =>
			{
				bool result = _product.GetConditionResult();
				if(!result)//если после покупки результат false
				{
					if(this!= null)
					{
						this.gameObject.SetActive(false);
					}
					return;
				}
			};						
						
			_localization.OnChanged+=UpdateLocalization;
			UpdateLocalization();			
			
			_price.text = _product.localizedPriceString;			
			// The old price is the truncated price raised by the bonus percent, for example 4.99
			// with bonus 100 gives 4 * 2 = 8.
			_oldPrice.text = Math.Round((int)_product.localizedPrice * (1 + _product.GetBonus() * .01f)).ToString();
									
			_shipInfo.SetActive(false);//отключить показ корабля			
			_shipPremium.SetActive(false);
			
			_specialBorder.SetActive(_special);//выделить спецпредложение
			_specialText.SetActive(_special);
			
			IRewardView reward = _product.GetReward() as IRewardView;			
			
			AndReward ar = reward as AndReward;			
			
			_shipInfo.SetActive(true);
			
			//пак корабль +другое
			if(ar.Rewards.Count > 1)
			{
				for(int i = 0; i < ar.Rewards.Count; i++)
				{					
					IRewardView r = ar.Rewards[i] as IRewardView;						
					
					if(r.GetKind() == "ship")
					{
						_ship = true;	
						// For a ship part, GetValue is the key into App.Backend.Ships.
						WarshipData w = App.Backend.Ships[r.GetValue()];						
						
						_mainName.text = r.GetDescription();
						_mainRang.text = Utils.GetRankText(w.Rank);
						_mainRangImage.sprite = App.ViewData.ShipType(w.Category).left;
						
						
						if(w.Premium)
						{
							_shipPremium.SetActive(true);
						}
					}
					else
					{
						// Every non-ship part gets its own pooled row under _additionalList.
						UIAdditionalSalesItem item = Boot.Spawn<UIAdditionalSalesItem>(_additionalList);
						item.Init(r.GetIcon(), r.GetValue(),r.GetKind());
					}
				}
				
				// With no ship in the bundle, the main name comes from the bank_sale_ key for the
				// product id and is re-read on each language change, and the rank widgets are
				// hidden.
				if(!_ship)
				{
					_mainName.text = _localization.Get("bank_sale_"+_product.id);
					
					_localization.OnChanged += () =>
					{
						_mainName.text = _localization.Get("bank_sale_"+_product.id);
					};
					_mainRang.gameObject.SetActive(false);
					_mainRangImage.gameObject.SetActive(false);
				}
			}
			//просто пак 
			else
			{
				// A single-part pack puts that part's value into {0} of its localized name.
				reward = ar.Rewards[0] as IRewardView;	
				_additional.SetActive(false);
				GetComponent<RectTransform>().sizeDelta = new Vector2(412,GetComponent<RectTransform>().sizeDelta.y);
				
				_mainName.text = string.Format(_localization.Get("bank_sale_"+_product.id),reward.GetValue().ToString());
				_localization.OnChanged += () =>
				{
					_mainName.text = string.Format(_localization.Get("bank_sale_"+_product.id),reward.GetValue().ToString());
				};
				_mainRang.gameObject.SetActive(false);
				_mainRangImage.gameObject.SetActive(false);
			}
						
			// Sort from the product data sets the order of tiles within the parent.
			transform.SetSiblingIndex(_product.item.Sort);
		}
		
		void UpdateLocalization()
		{
			_bonusView.text = string.Format(_localization.Get("bank_sales_bonus"), _product.GetBonus());
		}
	}
}
