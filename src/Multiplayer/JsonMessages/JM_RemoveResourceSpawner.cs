using System.Collections.Generic;

namespace Multiplayer.JsonMessages
{
    /// <summary>
    /// Json message. Is sent to remove resource spawners
    /// </summary>
    public class JM_RemoveResourceSpawner
    {
        public string MessageType = "JM_RemoveResourceSpawner";

        public List<int> ItemIds;

    }
}
