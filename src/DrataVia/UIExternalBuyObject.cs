/*
 * Buy button for a real-money product looked up by code name in App.Purchaser. An unknown name
 * deactivates the object and throws before the button is bound.
 */
using System;
using DrataVia;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DrataVia
{
	public class UIExternalBuyObject : UIBuyObject
	{
		protected ProductData _product;

		protected Localization _localization;

		protected override void Init()
		{
			_localization = Boot.Localization;

			_product = App.Purchaser.GetData(_codeName);
			if (_product == null)
			{
				gameObject.SetActive(false);
				throw new Exception("Product " + _codeName + " not found in Purchaser. I'm Game object by name : " + gameObject.name);
			}
			base.Init();
			
		}

		protected override void Buy()
		{
			// The whole purchase flow is handed to BuyController.
			App.BuyController.BuyProductForReal(_product);
		}
	}
}
