/*
 * Whether to do nothing, or to enable an object and then play it.
 */
namespace NGUI.Scripts.Internal
{
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay
	}
}
