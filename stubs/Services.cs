// Stand-ins for the ad service (AdsManager) and the analytics service (GAManager): no network, they
// print and record what the game asked for.
using System.Collections.Generic;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public int Requests;

    public void RequestAd()
    {
        Requests++;
        Debug.Log("Ads: ad requested");
    }
}

public class GAManager : MonoBehaviour
{
    public List<string> Events = new List<string>();

    public void LogDesignEvent(string eventName)
    {
        Events.Add(eventName);
        Debug.Log("Analytics: " + eventName);
    }
}
