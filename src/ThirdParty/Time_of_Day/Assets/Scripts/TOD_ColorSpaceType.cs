/*
 * Color space choice: automatic, linear or gamma.
 */
namespace ThirdParty.Time_of_Day.Assets.Scripts
{
	public enum TOD_ColorSpaceType
	{
		Auto,
		Linear,
		Gamma
	}
}
