/*
 * Debug log of the multiplayer and world-sync code: every text shown goes to the log.
 */
using UnityEngine;

namespace UI
{
    public class ConsoleLogger
    {
        private static readonly ConsoleLogger _instance = new ConsoleLogger();

        public static ConsoleLogger Instance
        {
            get { return _instance; }
        }

        public void ShowLogText(string text)
        {
            Debug.Log("Console: " + text);
        }
    }
}
