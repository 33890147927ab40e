/*
 * Creates the message class for a JSON "type": "top_award" gives a TopAwardMessageView and every
 * other type a plain Message, which the base converter then fills.
 */
using System;
using Common.Client.Serializers;
using Common.Models.Data;
using Warship.Models.Data.Effects;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Warship.Models.Messages;

namespace Common.Client.Serializers
{
	public class MessageTypes
	{
		public const string TopAward = "top_award";
	}

	public class MessageSerializer : JsonCreationConverter<Message>
	{
		protected override Message Create(Type objectType, JObject data)
		{
			var type = data["type"].ToString();
			switch (type)
			{
				case "top_award":
					return new TopAwardMessageView();
                default:
					return new Message();
			}
		}
	}

}
