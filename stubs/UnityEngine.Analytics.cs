// Stands in for Unity Analytics (namespace UnityEngine.Analytics): custom events, the user's gender
// and birth year are printed; nothing is sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum Gender { Male, Female, Unknown }

    public static class Analytics
    {
        public static void CustomEvent(string customEventName)
        {
            CustomEvent(customEventName, null);
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var list = new List<string>();
            if (eventData != null)
                foreach (var p in eventData) list.Add(p.Key + "=" + p.Value);
            Debug.Log("[Analytics] " + customEventName + " {" + string.Join(", ", list) + "}");
        }

        public static void SetUserGender(Gender gender)
        {
            Debug.Log("[Analytics] user gender " + gender);
        }

        public static void SetUserBirthYear(int birthYear)
        {
            Debug.Log("[Analytics] user birth year " + birthYear);
        }
    }
}
