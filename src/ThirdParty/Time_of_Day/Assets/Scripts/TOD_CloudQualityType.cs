/*
 * Cloud quality levels, ordered from low to high.
 */
namespace ThirdParty.Time_of_Day.Assets.Scripts
{
	public enum TOD_CloudQualityType
	{
		Low,
		Medium,
		High
	}
}
