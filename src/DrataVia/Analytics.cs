/*
 * Fans each analytics call out to every registered IAnalytics service, in the order the services
 * were added, so callers report once and each backend receives the event. A service must be passed
 * to Add before events are sent for it to see them. The DebugEvent overloads bypass the registered
 * services and report directly to AppMetrica under a fixed DEBUG category, nesting any parameters
 * under the event name.
 */
using DrataVia;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DrataVia
{
    public class Analytics : BaseObj, IAnalytics
    {
        /// <summary>
        /// Registered services; every forwarding method walks this list, so while it is empty each
        /// call does nothing.
        /// </summary>
        private List<IAnalytics> services = new List<IAnalytics>();

        public Analytics() : base()
        {

        }

        /// <summary>
        /// Returns the same instance so it can be chained after construction; it sets nothing up.
        /// </summary>
        public IAnalytics Init()
        {
            return this;
        }

        public void Add(IAnalytics analytics)
        {
            // IndexOf compares by the service's equality, so a service already in the list is not
            // added again.
            if (services.IndexOf(analytics) < 0)
            {
                services.Add(analytics);
            }
        }

        public void Event(string name)
        {
            for (int i = 0; i < services.Count; i++)
            {
                services[i].Event(name);
            }
        }

        public void Event(string name, string param)
        {
            for (int i = 0; i < services.Count; i++)
            {
                services[i].Event(name, param);
            }
        }

        public void Event(string name, string pName, string pValue)
        {
            for (int i = 0; i < services.Count; i++)
            {
                services[i].Event(name, pName, pValue);
            }
        }

        public void Event(string name, params string[] values)
        {
            for (int i = 0; i < services.Count; i++)
            {
                // The whole values array is passed on, so every service receives the same params
                // array.
                services[i].Event(name, values);
            }
        }

        public void Event(string name, Dictionary<string, object> parameters)
        {
            foreach (var analytic in services)
            {
                analytic.Event(name, parameters);
            }
        }

        public void SendStarsRating(int stars)
        {
            // The rating is sent as a string parameter, e.g. 4 becomes stars = "4".
            Event("Stars_Rating", "stars", stars.ToString());
        }

        public void SendStarsClicked5()
        {
            Event("Stars_Clicked_5");
        }

        public void Purchase(string currency, string revenue)
        {
            for (int i = 0; i < services.Count; i++)
            {
                services[i].Purchase(currency, revenue);
            }
        }

        public void ForceSend()
        {
            foreach (var analytic in services)
            {
                analytic.ForceSend();
            }
        }

        public void DebugEvent(string name)
        {
            var category = "DEBUG";
            // The event name becomes the key with a null value, since this overload carries no
            // parameter.
            var dic = new Dictionary<string, object> { { name, null } };
            // When AppMetrica has no instance, the report is silently skipped.
            var service = AppMetrica.Instance;
            if (service != null)
            {
                service.ReportEvent(category, dic);
            }
        }

        public void DebugEvent(string name, string param)
        {
            var category = "DEBUG";
            var dic = new Dictionary<string, object> { { name, param } };
            var service = AppMetrica.Instance;
            if (service != null)
            {
                service.ReportEvent(category, dic);
            }
        }

        public void DebugEvent(string name, string pName, string pValue)
        {
            var category = "DEBUG";
            var dic = new Dictionary<string, object> { { pName, pValue } };
            // Nests the pair under the event name, e.g. name Level, pName id, pValue "3" gives {
            // Level: { id: "3" } }.
            var dic2 = new Dictionary<string, object> { { name, dic } };
            var service = AppMetrica.Instance;
            if (service != null)
            {
                service.ReportEvent(category, dic2);
            }
        }

        public void DebugEvent(string name, params string[] values)
        {
            var category = "DEBUG";
            var dic = new Dictionary<string, object> { };
            foreach (var value in values)
            {
                // Keys are numbered by the current count, so values a and b become value0 and
                // value1.
                dic.Add("value" + dic.Count, value);
            }
            var dic2 = new Dictionary<string, object> { { name, dic } };
            var service = AppMetrica.Instance;
            if (service != null)
            {
                service.ReportEvent(category, dic2);
            }
        }

        public void DebugEvent(string name, Dictionary<string, object> parameters)
        {
            var category = "DEBUG";
            var dic = new Dictionary<string, object> { };
            dic.Add(name, parameters);
            var service = AppMetrica.Instance;
            if (service != null)
            {
                service.ReportEvent(category, dic);
            }
        }
    }
}
