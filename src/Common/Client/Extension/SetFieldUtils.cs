/*
 * Writes a JSON token into a document at a slash-separated route. All steps but the last are
 * walked with GetPath and never created, so a missing intermediate object makes the write fail.
 * The last step sets an object key or an array slot. Each method returns false rather than
 * throwing when the route cannot be written.
 */
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Common.Client.Extension
{
    public static class SetFieldUtils
    {
        public static bool SetField(this JObject document, string route, JToken value)
        {
            if (string.IsNullOrEmpty(route)) return false;
            var parts = route.Split('/');
            return document.SetField(parts, value);
        }

        public static bool SetField(this JObject document, System.Collections.Generic.IEnumerable<string> route, JToken value)
        {
            return route.Any() && document.SetPath(route, value);
        }

        public static bool SetPath(this JObject document, System.Collections.Generic.IEnumerable<string> route, JToken value)
        {
            JToken parent = document;
            // The route is enumerated several times, so it should be a repeatable sequence such as
            // the split array.
            var path = route.Take(route.Count() - 1);
            foreach (var field in path)
            {
                if (parent == null) return false;
                parent = parent.GetPath(field);
            }
            return setValue(parent, route.Last(), value);
        }

        private static bool setValue(JToken parent, string field, JToken value)
        {
            if (parent == null) return false;

            if (parent.Type == JTokenType.Object)
            {
                var parentObject = parent as JObject;
                parentObject[field] = value;
                return true;
            }

            if (parent.Type == JTokenType.Array)
            {
                int index;
                bool success = int.TryParse(field, out index);
                if (!success) return false;
                var parentArray = parent as JArray;
                if (index < 0)
                {
                    return false;
                }

                // Arrays grow with nulls up to the index. Example: setting "4" in a two-element
                // array adds slots 2, 3 and 4 before writing slot 4.
                while (index >= parentArray.Count())
                {
                    parentArray.Add(null);
                }
                parentArray[index] = value;
                return true;
            }
            return false;
        }
    }
}
