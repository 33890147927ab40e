using System;
using Newtonsoft.Json.Linq;
using Warship.Models.Data.Triggers;

namespace Common.Client.Serializers
{
	/// <summary>
	/// Trigger type names read from the "type" field of trigger JSON.
	/// </summary>
	public class TriggerTypes
	{
		public const string And = "and";
		public const string Reference = "reference";
		public const string Static = "static";
		public const string Dynamic = "dynamic";
	}

	/// <summary>
	/// Picks the trigger class from "type"; unknown types stay a plain Trigger, which never fires.
	/// </summary>
	public class TriggerSerializer : JsonCreationConverter<Trigger>
	{
		protected override Trigger Create(Type objectType, JObject data)
		{
			var type = data["type"].ToString();
			switch (type)
			{
				case TriggerTypes.And:
					return new AndTrigger();
				case TriggerTypes.Reference:
					return new ReferenceTrigger();
				case TriggerTypes.Static:
					return new StaticTrigger();
				case TriggerTypes.Dynamic:
					return new DynamicTrigger();
				default:
					return new Trigger();
			}
		}
	}
}
