/*
 * Applies a money price scaled by a ratio given at call time, checking or charging the player's
 * money entry named by the price's kind.
 */
using Common.Models.Price;
using Warship.Models.Data;
using Common.Models.Results;
using Common.Models.Data;
using System;

namespace Warship.Models.Wrapper {
	public class RatioPriceWrapper : IPrice {
		
		public MoneyPrice _price;

		public RatioPriceWrapper(Price price){
			// Only a MoneyPrice is accepted; any other price, or null, makes the constructor
			// throw.
			_price = price as MoneyPrice;
			if (_price == null) {
				throw new Exception("Time price must be Money");
			}
		}

		public bool Check(IPlayerData player, params object[] options)
		{
			// options[0] must be a boxed double; the value is divided by it and rounded up, so 100
			// at ratio 3 costs 34, and a negative result becomes 0.
			var ratio = (double) options[0];
			var actualPrice = (int) System.Math.Ceiling(_price.Value / ratio);
			actualPrice = System.Math.Max(0, actualPrice);

			var key = string.Format("money/{0}", _price.Kind);
			var value = player.Read<int?>(key);
			return value != null && value >= actualPrice;
		}

		public ITransactionResult Pay(IPlayerData player, params object[] options)
		{
			var ratio = (double) options[0];
			var actualPrice = (int) System.Math.Ceiling(_price.Value / ratio);
			actualPrice = System.Math.Max(0, actualPrice);
			// The callback yields null when the purse is missing or short, otherwise the reduced
			// balance.
			return player.Transaction<int?>(string.Format("money/{0}", _price.Kind), purse => {
				if (purse == null) {
					return null;
				}
				if ((int)purse < actualPrice) {
					return null;
				}
				purse -= actualPrice;
				return purse;
			});
		}
	}
}
