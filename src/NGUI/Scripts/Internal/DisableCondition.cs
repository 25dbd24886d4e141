/*
 * When to disable after playing, using the same -1, 0 and 1 values as Direction.
 */
namespace NGUI.Scripts.Internal
{
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1
	}
}
