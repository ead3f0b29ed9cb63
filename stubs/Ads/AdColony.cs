// Stands in for the AdColony ad SDK: no ad network here; a configured zone has a test ad that plays at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
    public static Action OnVideoStarted;
    public static Action<bool> OnVideoFinished;
    public static Action<bool, string> OnAdAvailabilityChange;
    public static Action<bool, string, int> OnV4VCResult;
    static readonly List<string> zones = new List<string>();

    static AdColony()
    {
        Host.Cleared += () =>
        {
            OnVideoStarted = null;
            OnVideoFinished = null;
            OnAdAvailabilityChange = null;
            OnV4VCResult = null;
            zones.Clear();
        };
    }

    public static void Configure(string version, string appId, params string[] zoneIds)
    {
        foreach (string zone in zoneIds)
        {
            if (!zones.Contains(zone)) zones.Add(zone);
            OnAdAvailabilityChange?.Invoke(true, zone);
        }
    }

    public static bool IsV4VCAvailable(string zone) { return zones.Contains(zone); }

    /// <summary>
    /// Raises start, a reward of 1 and finish before returning, where the real SDK raises them only
    /// after a video plays.
    /// </summary>
    public static bool ShowV4VC(bool popup, string zone)
    {
        if (!zones.Contains(zone)) return false;
        OnVideoStarted?.Invoke();
        OnV4VCResult?.Invoke(true, zone, 1);
        OnVideoFinished?.Invoke(true);
        return true;
    }
}
