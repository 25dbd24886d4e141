/*
 * Item categories covering tools, firearms and ammo, resources, food, construction, power
 * generators and consumers, liquids and blueprints.
 */
namespace Models.Items
{
	public enum ItemCategory
	{
		Tools,
		Firearms,
		Ammo,
		Special,
		Furniture,
		Decor,
		Clothing,
		Resources,
		Food,
		Construction,
		Convertors,
		Medical,
		Seeds,
		Farming,
		SpareParts,
		FluidCans,
		ElectricGenerators,
		ElectricConsumers,
		Outside,
		Liquids,
		Blueprints
	}
}
