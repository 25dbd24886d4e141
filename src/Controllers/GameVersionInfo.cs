/*
 * Holds the current game version and store version as static strings.
 */
using UnityEngine;

namespace Controllers
{
    public class GameVersionInfo
    {
        public static string CurrentVersion = "0.83";

        public static string GoogleStoreVersion = "33";
    }

}
