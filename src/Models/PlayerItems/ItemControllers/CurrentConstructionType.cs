/*
 * Construction modes, covering building pieces as well as an item catcher and a repair mode.
 */
namespace Models.PlayerItems.ItemControllers
{
	public enum CurrentConstructionType
	{
		Foundation,
		Wall,
		WallWindow,
		Stairs,
		Floor,
		Pillar,
		ItemCatcher,
		Repair
	}
}
