/*
 * Crafting categories, ranging from tools and weapons to construction and decor.
 */
namespace Models.Items
{
	public enum CraftCategory
	{
		Tools,
		Weapons,
		Resource,
		Clothing,
		Common,
		Construction,
		Decor
	}
}
