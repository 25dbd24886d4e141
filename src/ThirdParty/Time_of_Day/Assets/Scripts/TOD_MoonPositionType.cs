/*
 * Moon placement: opposite to the sun, or realistic.
 */
namespace ThirdParty.Time_of_Day.Assets.Scripts
{
	public enum TOD_MoonPositionType
	{
		OppositeToSun,
		Realistic
	}
}
