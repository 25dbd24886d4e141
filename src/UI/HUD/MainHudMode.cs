/*
 * Main HUD modes for simple play, construction, weapons, inventory and the car.
 */
namespace UI.HUD
{
	public enum MainHudMode
	{
		Simple,
		Construction,
		Weapon,
		Inventory,
		Car
	}
}
