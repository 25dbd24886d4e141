/*
 * States of the craft description view: cleared, ready to craft, or craft in progress.
 */
namespace UI.Craft
{
	public enum CraftDescriptionViewState
	{
		Cleared,
		ReadyToCraft,
		CraftInProgress
	}
}
