// Stands in for the Google Analytics plugin (GoogleAnalyticsV3): events are only logged.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void LogEvent(string category, string action, string label, long value)
    {
        Debug.Log("Analytics event: " + category + " / " + action + " / " + label + " / " + value);
    }
}
