/*
 * Weapon classes: pistol, rifle, or a trailing None.
 */
namespace Models.Items
{
	public enum WeaponCategory
	{
		Pistol,
		Rifle,
		None
	}
}
