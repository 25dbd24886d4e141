/*
 * Phases of a hook: in hand, flying forward, at its end point, then going backward.
 */
namespace Models.PlayerItems.ItemControllers
{
	public enum HookState
	{
		InHand,
		FlyForward,
		EndPoint,
		GoBackward
	}
}
