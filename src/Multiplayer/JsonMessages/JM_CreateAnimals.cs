using System.Collections.Generic;
using Multiplayer.JsonMessages.InternalData;

namespace Multiplayer.JsonMessages
{
    /// <summary>
    /// Json message. Is sent to create new animals
    /// </summary>
    public class JM_CreateAnimals
    {
        public string MessageType = "JM_CreateAnimals";

        public List<AnimalCreateCommand> Animals;
        public int CurrentFreeId = -1;

    }
}
