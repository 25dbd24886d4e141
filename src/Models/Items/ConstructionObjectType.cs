/*
 * Building pieces: foundations, walls, ceilings, stairs, roofs, doors and pillars, including
 * rounded foundation and fence variants.
 */
namespace Models.Items
{
	public enum ConstructionObjectType
	{
		Foundation,
		Wall,
		WallWindow,
		WallDoor,
		Door,
		Ceiling,
		Stairs,
		FoundationRounded,
		FoundationFenceRounded,
		FoundationFence,
		RoofEdge,
		RoofCorner,
		RoofFlat,
		RoofCornerInner,
		StairsFoundation,
		StairsFoundationTriangle,
		WallHalf,
		Pillar
	}
}
