/*
 * Life-cycle states of an in-game event, and the events that exist.
 */
namespace Controllers.MainManagers.EventManager
{
	public enum EventState
	{
		Starting,
		InProgress,
		Wait,
		Disabled,
	}

	public enum InGameEvents
	{
		DroneFlying,
	}
}
