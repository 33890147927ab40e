/*
 * Events are written to the Unity log instead of being sent anywhere. Each Event overload builds a
 * parameter dictionary and passes it to the dictionary overload, which logs the event name with
 * the parameters serialised as JSON. Purchase sends its values through the name/value pair
 * overload.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace DrataVia
{
    /// <summary>
    /// Unity Analytics is not available, so each event and its values are written to the log.
    /// </summary>
    public class UnityAnalytics : BaseObj, IAnalytics
    {
        public IAnalytics Init()
        {
            return this;
        }

        public void Event(string eventName)
        {
            Event(eventName, new Dictionary<string, object>());
        }

        public void Event(string eventName, string param)
        {
            Event(eventName, new Dictionary<string, object> { { "param", param } });
        }

        public void Event(string eventName, string pName, string pValue)
        {
            Event(eventName, new Dictionary<string, object> { { pName, pValue } });
        }

        /// <summary>
        /// Values are name/value pairs; an odd last value is dropped.
        /// </summary>
        public void Event(string eventName, params string[] values)
        {
            var parameters = new Dictionary<string, object>();
            for (var i = 0; i < values.Length / 2; i++)
            {
                // The indexer overwrites, so a name given twice keeps its later value.
                parameters[values[i * 2]] = values[i * 2 + 1];
            }
            Event(eventName, parameters);
        }

        public void Event(string eventName, Dictionary<string, object> parameters)
        {
            Debug.Log($"[UnityAnalytics] {eventName} {JsonConvert.SerializeObject(parameters)}");
        }

        public void Purchase(string currency, string revenue)
        {
            // The four strings form two pairs, so the logged parameters are currency and revenue.
            Event("purchase", "currency", currency, "revenue", revenue);
        }

        public void ForceSend()
        {
        }
    }
}
