using System.Collections.Generic;
using Multiplayer.JsonMessages.InternalData;

namespace Multiplayer.JsonMessages
{
    /// <summary>
    /// call json message. Is sent after call to Create new resource spawner
    /// </summary>
    public class JM_CreateResourceSpawner
    {
        public string MessageType = "JM_CreateResourceSpawner";

        public List<ResourceSpawnerCreateCommand> Items;
        public int CurrentFreeId = -1;

    }
}
