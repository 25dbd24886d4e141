/*
 * One construction square to create: integer cell, height, foundation item id, and a list of
 * per-stage string maps.
 */
using System.Collections.Generic;

namespace Multiplayer.JsonMessages.InternalData
{
    public class ConstructionSquareCreateCommand
    {
        public int PosX;
        public int PosZ;
        public float Height;
        public string FoundationItemId;
        public List<Dictionary<string, string>> StagesList;
    }
}
