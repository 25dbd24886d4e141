using Multiplayer.JsonMessages.InternalData;

namespace Multiplayer.JsonMessages
{
    /// <summary>
    /// Json message. Is sent to create a foundation
    /// </summary>
    public class JM_CreateFoundation
    {
        public string MessageType = "JM_CreateFoundation";

        public int PosX;
        public int PosZ;
        public float Height;
    }
}
