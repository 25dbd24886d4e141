/*
 * Kinds of item the player can have selected, such as a tool, fishing rod, hook or construction.
 */
namespace Models.PlayerItems
{
	public enum SelectedItemState
	{
		None,
		Tool,
		FishingRod,
		Construction,
		GroundPlaced,
		Hook,
		Hatchet
	}
}
