using System.Collections.Generic;

namespace Multiplayer.JsonMessages
{
    /// <summary>
    /// Json message. Is sent after deleting world item
    /// </summary>
    public class JM_RemoveWorldItem
    {
        public string MessageType = "JM_RemoveWorldItem";

        public List<int> ItemIds;
    }
}
