/*
 * Records each completed objective as a text event, appending it to loggedEvents in call order and
 * echoing it to the Unity console.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the analytics events logged in this session.
/// </summary>
public class StatsHandler {
    public const int INCOME_TYPE_COUNT = 3;
    public const int MAX_IAP_TRACK_COUNT = 10;

    /// <summary>
    /// Repeated events are kept as separate entries.
    /// </summary>
    public List<string> loggedEvents = new List<string>();

    public void LogFlurryCompleteObjective(ObjectiveID iObjectiveID) {
        LogEvent("Complete Objective " + iObjectiveID);
    }

    void LogEvent(string iEvent) {
        loggedEvents.Add(iEvent);
        Debug.Log("Flurry: " + iEvent);
    }
}
