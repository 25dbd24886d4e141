/*
 * Result of trying to start a craft: success, or the reason it failed.
 */
namespace Controllers.CraftResources
{
    public enum TryToStartCraftState
    {
        Ok,
        HasCurrentCraft,
        NeedWorkbench,
        NotEnoughResources,
        NoInventoryPlace
    }
}
