/*
 * Kinds of world objects that yield resources, such as trees, logs and ore stones, with None
 * first.
 */
namespace Models
{
	public enum ResourceProducerType
	{
		None,
		Tree,
		WoodLogs,
		Stone,
		SandStone,
		MetalOreStone,
		SulfurOreStone,
		ClayStone
	}
}
