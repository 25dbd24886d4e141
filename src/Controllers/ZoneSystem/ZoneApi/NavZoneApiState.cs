/*
 * Operating modes of the zone navigation API, including player tracking.
 */
namespace Controllers.ZoneSystem.ZoneApi
{
	public enum NavZoneApiState
	{
		Disabled,
		Enabled,
		TrackPlayer,
	}
}
