// Stand-in for the Umeng analytics SDK: it keeps each reported event, in order, where a test can read it,
// and writes it to the log, instead of sending it to Umeng's servers.
using System.Collections.Generic;

namespace Umeng
{
    public static class Analytics
    {
        public static string AppKey = "";
        public static string ChannelId = "";

        /// <summary>The events reported so far, one line each: the call's name and arguments.</summary>
        public static readonly List<string> events = new List<string>();

        private static void Report(string name, params object[] args)
        {
            string line = name + "(" + string.Join(", ", args) + ")";
            lock (events) events.Add(line);
            UnityEngine.Debug.Log("Umeng " + line);
        }

        public static void onResume(string appKey, string channelId) { Report("onResume", appKey, channelId); }
        public static void onPause() { Report("onPause"); }
        public static void onKillProcess() { Report("onKillProcess"); }
        public static void StartLevel(string level) { Report("StartLevel", level); }
        public static void FinishLevel(string level) { Report("FinishLevel", level); }
        public static void FailLevel(string level) { Report("FailLevel", level); }
        public static void Buy(string item, int amount, double price) { Report("Buy", item, amount, price); }
        public static void Pay(double cash, int source, double coin) { Report("Pay", cash, source, coin); }
        public static void Pay(double cash, int source, string item, int amount, double price) { Report("Pay", cash, source, item, amount, price); }
    }
}
