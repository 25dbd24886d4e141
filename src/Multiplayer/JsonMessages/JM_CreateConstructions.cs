using System.Collections.Generic;
using Multiplayer.JsonMessages.InternalData;

namespace Multiplayer.JsonMessages
{
    /// <summary>
    /// Json message. Is sent to create construction squares
    /// </summary>
    public class JM_CreateConstructions
    {
        public string MessageType = "JM_CreateConstructions";

        public List<ConstructionSquareCreateCommand> Constructions;
    }
}
