using System.Collections.Generic;
using Multiplayer.JsonMessages.InternalData;

namespace Multiplayer.JsonMessages
{
    /// <summary>
    /// call json message. Is sent after call to Create new interactive item
    /// </summary>
    public class JM_CreateInteractiveItem
    {
        public string MessageType = "JM_CreateInteractiveItem";

        public List<InteractiveItemCreateCommand> Items;
        public int CurrentFreeId = -1;

    }
}
