// Stand-in for the analytics service the game reports to: each event is one line on standard
// output and in analytics.log under Application.persistentDataPath, so a run can see what was sent.
using System;
using System.IO;
using UnityEngine;

namespace Analytics
{
    public static class AnalyticsService
    {
        public static void LogEvent(string category, string action, string label, long value)
        {
            string line = "Analytics: " + category + " | " + action + " | " + label + " | " + value;
            Console.WriteLine(line);
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "analytics.log"), line + Environment.NewLine);
        }
    }
}
