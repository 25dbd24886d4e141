/*
 * Sky quality, computed either per vertex or per pixel.
 */
namespace ThirdParty.Time_of_Day.Assets.Scripts
{
	public enum TOD_SkyQualityType
	{
		PerVertex,
		PerPixel
	}
}
