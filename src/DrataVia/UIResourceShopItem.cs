/*
 * Shop tile for a resource pack bought with in-game currency; on Start it shows the price value
 * and the resource amount from the product's reward, read as a ResourceReward.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Models.Reward;
namespace DrataVia
{	
	public class UIResourceShopItem : UIInternalBuyObject
	{
		[SerializeField]
		ResourceView _resourceViewItem;
		
		[SerializeField]
		Text _priceTxt,_offerTxt;
		
		void Start()
		{
			Init();			
		}
		
		protected override void Init()
		{			
			base.Init();
			_priceTxt.text = _price.Value.ToString();
			ResourceReward res = _product.Reward as ResourceReward;
			_offerTxt.text = res.Value.ToString();	
		}				
	}
}
