/*
 * Base for buy buttons: a subclass prepares its product in Init and then calls base Init, which
 * binds the button to Buy with a number taken from a static counter.
 */
using UnityEngine;
using Warship.Models.Data.Market;
using UnityEngine.UI;
using DrataVia;
using UnityEngine.Events;

namespace DrataVia
{
	public abstract class UIBuyObject : MonoBehaviour
	{
		[SerializeField]
		protected Button _buyBtn;

		[SerializeField] protected string _codeName;

		[SerializeField]
		protected bool _waitHandle = true;

		private static int _count = 0;

		protected abstract void Buy();

		protected virtual void Init()
		{
			// The counter goes up on every bind, so each button gets a different number.
			App.UIManager.Bind(_buyBtn, UIEnums.UIBuyObject_Buy, Buy, null, ++_count, _waitHandle);
		}
	}
}
