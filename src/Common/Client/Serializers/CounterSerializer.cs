/*
 * Chooses the Counter subclass from the JSON "type" field for Json's converter list; the base
 * converter then fills the instance from the same object.
 */
using System;
using Common.Client.Serializers;
using Common.Models.Condition;
using Common.Models.Counter;
using Common.Models.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Common.Client.Serializers
{
	internal class CounterSerializer : JsonCreationConverter<Counter>
	{
		protected override Counter Create(Type objectType, JObject data)
		{
			var type = data["type"].ToString();
			switch (type)
			{
				case "max":
					return new MaxCounter();
				case "reset":
					return new ResetCounter();
				case "autoreset":
					return new AutoresetCounter();
				case "timer":
					return new TimerCounter();
				// Any other type becomes a DefaultCounter.
				default:
					return new DefaultCounter();
			}
		}
	}
}
