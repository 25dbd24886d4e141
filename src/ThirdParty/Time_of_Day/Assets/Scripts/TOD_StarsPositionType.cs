/*
 * Whether the stars stay static or rotate.
 */
namespace ThirdParty.Time_of_Day.Assets.Scripts
{
	public enum TOD_StarsPositionType
	{
		Static,
		Rotating
	}
}
