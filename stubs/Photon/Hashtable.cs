// Stand-in for Photon's client library (ExitGames.Client.Photon): Hashtable and OperationResponse.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	// Photon's property table: a missing key reads as null.
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get
			{
				object value;
				TryGetValue(key, out value);
				return value;
			}
			set { base[key] = value; }
		}

		internal void Merge(Hashtable other)
		{
			if (other != null)
				foreach (KeyValuePair<object, object> pair in other)
					base[pair.Key] = pair.Value;
		}
	}

	public class OperationResponse
	{
	}
}
