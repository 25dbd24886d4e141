/*
 * Color range choice: automatic, HDR or LDR.
 */
namespace ThirdParty.Time_of_Day.Assets.Scripts
{
	public enum TOD_ColorRangeType
	{
		Auto,
		HDR,
		LDR
	}
}
