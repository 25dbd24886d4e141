/*
 * Analytics facade: records the session start, shown screens and events in the log.
 */
using UnityEngine;

namespace Controllers
{
    public class AnalyticsSystem : MonoBehaviour
    {
        public void StartSession()
        {
            Debug.Log("Analytics: session started");
        }

        public void LogScreen(string screenName)
        {
            Debug.Log("Analytics: screen " + screenName);
        }

        public void LogEvent(string category, string action, string label, int value)
        {
            Debug.Log("Analytics: event " + category + " / " + action + " / " + label + " / " + value);
        }
    }
}
