/*
 * Fog modes: none, a plain color or directional.
 */
namespace ThirdParty.Time_of_Day.Assets.Scripts
{
	public enum TOD_FogType
	{
		None,
		Color,
		Directional
	}
}
