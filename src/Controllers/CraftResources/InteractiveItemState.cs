/*
 * Names the three stages of an interactive item's work cycle.
 */
namespace Controllers.CraftResources
{
	public enum InteractiveItemState
	{
		ReadyToStart,
		Working,
		Finished
	}
}
