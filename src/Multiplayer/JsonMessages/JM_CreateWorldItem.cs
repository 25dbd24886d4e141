using System.Collections.Generic;
using Multiplayer.JsonMessages.InternalData;

namespace Multiplayer.JsonMessages
{
    /// <summary>
    /// Json message. Is sent after creation of new world item
    /// </summary>
    public class JM_CreateWorldItem
    {
        public string MessageType = "JM_CreateWorldItem";

        public List<WorldItemCreateCommand> Items;
        public int CurrentFreeId = -1;

    }
}
