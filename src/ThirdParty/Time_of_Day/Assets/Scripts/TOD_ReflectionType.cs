/*
 * Reflection options: none, or a cubemap.
 */
namespace ThirdParty.Time_of_Day.Assets.Scripts
{
	public enum TOD_ReflectionType
	{
		None,
		Cubemap
	}
}
