// Stand-in for the WellFired analytics plug-in (the Localytics SDK behind OGAnalytics).
// This is a plain stand-in: there is no server, each call only logs one line so a run shows
// what was tagged.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace WellFired.Analytics
{
    public static class Localytics
    {
        public static void Init(string appKey)
        {
            Debug.Log("Localytics :: Init [" + appKey + "]");
        }

        public static void OpenSession()
        {
            Debug.Log("Localytics :: OpenSession");
        }

        public static void SetCustomDimension(int dimension, string value)
        {
            Debug.Log("Localytics :: SetCustomDimension [" + dimension + "] = " + value);
        }

        public static void TagEvent(string eventName, IDictionary<string, string> attributes)
        {
            Debug.Log("Localytics :: TagEvent [" + eventName + "] " + FormatAttributes(attributes));
        }

        public static void TagScreen(string screenName)
        {
            Debug.Log("Localytics :: TagScreen [" + screenName + "]");
        }

        // {a=1, b=2}, sorted by key
        private static string FormatAttributes(IDictionary<string, string> attributes)
        {
            List<string> keys = new List<string>();
            if (attributes != null)
                keys.AddRange(attributes.Keys);
            keys.Sort(System.StringComparer.Ordinal);

            StringBuilder sb = new StringBuilder("{");
            for (int i = 0; i < keys.Count; i++)
            {
                if (i > 0)
                    sb.Append(", ");
                sb.Append(keys[i]).Append('=').Append(attributes[keys[i]]);
            }
            return sb.Append('}').ToString();
        }
    }
}
