/*
 * Mesh quality levels, ordered from low to high.
 */
namespace ThirdParty.Time_of_Day.Assets.Scripts
{
	public enum TOD_MeshQualityType
	{
		Low,
		Medium,
		High
	}
}
