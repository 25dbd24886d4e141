using System.Collections.Generic;
using Multiplayer.JsonMessages.InternalData;

namespace Multiplayer.JsonMessages
{
    /// <summary>
    /// Json message. Is sent to destroy construction squares
    /// </summary>
    public class JM_DestroyConstructions
    {
        public string MessageType = "JM_DestroyConstructions";

        public List<ConstructionSquareDestroyCommand> Constructions;
    }
}
