/*
 * Stand-in for the AppsFlyer analytics SDK: events are only counted, nothing is sent.
 */
using System.Collections.Generic;

public static class AppsFlyer
{
    public static readonly List<string> events = new List<string>();
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) { events.Add(eventName); }
}
