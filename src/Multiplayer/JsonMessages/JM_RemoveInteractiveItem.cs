using System.Collections.Generic;

namespace Multiplayer.JsonMessages
{
    /// <summary>
    /// Json message. Is sent to remove interactive items
    /// </summary>
    public class JM_RemoveInteractiveItem
    {
        public string MessageType = "JM_RemoveInteractiveItem";

        public List<int> ItemIds;
    }
}
