/*
 * Names the kinds of resource a swimming item can be.
 */
namespace Controllers.CraftResources
{
	public enum SwimmingItemType
	{
		Seaweed,
		Wood,
		ScrapMetal,
		Loot,
		Bottle
	}
}
