/*
 * One interactive item to create: item id, global id, and position and rotation per axis.
 */
namespace Multiplayer.JsonMessages.InternalData
{
    public class InteractiveItemCreateCommand
    {
        public string ItemId;
        public int GlobalItemId;

        public float PosX;
        public float PosY;
        public float PosZ;
        public float RotX;
        public float RotY;
        public float RotZ;
    }
}
