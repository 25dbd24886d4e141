/*
 * Custom construction kinds: a window, a door or a placed wall.
 */
namespace Models.Items
{
	public enum ConstructionCustomType
	{
		Window,
		Door,
		WallPlaced
	}
}
