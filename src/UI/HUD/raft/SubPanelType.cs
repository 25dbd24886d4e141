/*
 * Sub-panel types: tools, devices, Enviroment and resource crafting.
 */
namespace UI.HUD.raft
{
	public enum SubPanelType
	{
		Tools,
		Devices,
		Enviroment,
		ResourcesCraft
	}
}
