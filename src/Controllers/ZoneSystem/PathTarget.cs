/*
 * What a navigation path leads to: the player, a waypoint, or back.
 */
namespace Controllers.ZoneSystem
{
	public enum PathTarget
	{
		Player,
		Waypoint,
		GoBack
	}
}
