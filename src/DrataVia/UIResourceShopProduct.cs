/*
 * Shop tile for a resource pack bought through the external purchase flow. It shows the store
 * price string and the resource amount, plus a bonus badge when the product has a bonus percent
 * above zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using Common.Models.Reward;
namespace DrataVia
{
  
	public class UIResourceShopProduct : UIExternalBuyObject
	{		
		
		[SerializeField]
		Text _priceTxt,_offerTxt,_bonusTxt;
		
		[SerializeField]
		GameObject _bonusObj;	  		
		int _bonus;
		
		void Start()
		{
			Init();			
		}
		
		protected override void Init()
		{						
			base.Init();			
			_bonusObj.SetActive(false);
			
			_bonus = _product.GetBonus();
			if(_bonus > 0)
			{
				_bonusObj.SetActive(true);
				// The badge value is the price truncated to int and raised by the bonus percent: a
				// price of 99.99 with bonus 20 gives 99 * 1.2 = 118.8, rounded to 119.
				_bonusTxt.text = Math.Round((int)_product.localizedPrice * (1 + _bonus * .01f)).ToString();
			}
			else
			{
				_bonusObj.SetActive(false);
			}
			
			_priceTxt.text = _product.localizedPriceString;
			ResourceReward res = _product.GetReward() as ResourceReward;
			_offerTxt.text = res.Value.ToString();			
		}			
		
		void UpdateLocalization()
		{
		
		}
		
	}
}
