using System.Collections.Generic;
using Multiplayer.JsonMessages.InternalData;

namespace Multiplayer.JsonMessages
{
    /// <summary>
    /// Json message. Is sent to create construction parts
    /// </summary>
    public class JM_CreateConstructionPart
    {
        public string MessageType = "JM_CreateConstructionPart";

        public List<ConstructionPartChangeCommand> ConstructionParts;

    }
}
