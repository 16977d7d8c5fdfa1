// Stands in for the Flurry analytics plugin (FlurryAgent): logs each call to stderr and keeps the events for tests.
using System;
using System.Collections.Generic;

public class FlurryAgent
{
    /// <summary>Every event name logged so far, in order (for tests to read).</summary>
    public static readonly List<string> Logged = new List<string>();

    public static FlurryAgent Instance { get; } = new FlurryAgent();

    public void onStartSession(string apiKey) { Console.Error.WriteLine("Flurry: onStartSession"); }

    public void logEvent(string eventName)
    {
        lock (Logged) Logged.Add(eventName);
        Console.Error.WriteLine("Flurry: logEvent " + eventName);
    }

    public void onEndSession() { Console.Error.WriteLine("Flurry: onEndSession"); }
}
