// Stand-in for the Google Analytics V4 Unity plugin (GoogleAnalyticsV4): logs events by printing them and keeping them in Events.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4
{
    public record Event(string Category, string Action, string Label, long Value);

    public static readonly GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

    // Every event logged since the start (tests read and clear it).
    public static readonly List<Event> Events = new List<Event>();

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Events.Add(new Event(eventCategory, eventAction, eventLabel, value));
        EngineHost.Print("GA " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }
}
