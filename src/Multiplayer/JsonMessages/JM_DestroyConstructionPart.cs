using System.Collections.Generic;
using Multiplayer.JsonMessages.InternalData;

namespace Multiplayer.JsonMessages
{
    /// <summary>
    /// Json message. Is sent to destroy construction parts
    /// </summary>
    public class JM_DestroyConstructionPart
    {
        public string MessageType = "JM_DestroyConstructionPart";

        public List<ConstructionPartChangeCommand> ConstructionParts;

    }
}
