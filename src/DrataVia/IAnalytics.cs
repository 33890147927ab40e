/*
 * Contract for sending analytics events with no parameter, one, several or keyed values, plus
 * purchases and a forced send. Init returns an IAnalytics, so further calls can chain onto it.
 */
using System.Collections.Generic;

namespace DrataVia {
    public interface IAnalytics {
        IAnalytics Init();
        void Event(string eventName);
        void Event(string eventName, string param);
        void Event(string eventName, string pName, string pValue);
        void Event(string eventName, params string[] values);
        void Event(string eventName, Dictionary<string, object> parameters);
        void Purchase(string currency, string revenue);
        void ForceSend();
    }
}
