/*
 * Whether color output is written raw or dithered.
 */
namespace ThirdParty.Time_of_Day.Assets.Scripts
{
	public enum TOD_ColorOutputType
	{
		Raw,
		Dithered
	}
}
