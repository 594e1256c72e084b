/*
 * Sends analytics calls out to every registered backend. Start registers and initialises a
 * Facebook backend, and each event or pause notice is passed on to every entry in the list.
 */
using UnityEngine;
using System.Collections.Generic;
using AFramework.Analytics;
public class TrackingManager : SingletonMono<TrackingManager>
{
    /// <summary>
    /// Empty until Start runs, so events tracked before then reach no backend.
    /// </summary>
    List<IAnalytic> analyticList = new List<IAnalytic>();
    void Start()
    {
        analyticList.Add(new FacebookAnalytics());
    
        foreach (var analytic in analyticList)
        {
            analytic.Init();
        }
    }

    public void TrackEvent(string eventName)
    {
        foreach (var analytic in analyticList)
        {
            analytic.TrackEvent(eventName);
        }
    }

    public void TrackEvent(string eventName, System.Collections.Generic.Dictionary<string, object> parameters)
    {
        foreach (var analytic in analyticList)
        {
            analytic.TrackEvent(eventName, parameters);
        }
    }

    public void TrackEvent(string eventName, string Key, string value)
    {
        // Wraps the single key/value pair in a new dictionary and reuses the dictionary overload.
        var param = new Dictionary<string, object>();
        param[Key] = value;
        TrackEvent(eventName, param);
    }

    void OnApplicationQuit()
    {
    }

    void OnApplicationPause(bool pauseStatus)
    {
        foreach (var analytic in analyticList)
        {
            analytic.ApplicationOnPause(pauseStatus);
        }
    }
}
