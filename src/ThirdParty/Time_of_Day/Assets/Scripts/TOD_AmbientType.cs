/*
 * Ambient light options: none, a flat color, a gradient or spherical.
 */
namespace ThirdParty.Time_of_Day.Assets.Scripts
{
	public enum TOD_AmbientType
	{
		None,
		Color,
		Gradient,
		Spherical
	}
}
