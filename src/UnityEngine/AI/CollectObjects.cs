/*
 * Which objects to collect: all of them, those within a volume, or children only.
 */
namespace UnityEngine.AI
{
	public enum CollectObjects
	{
		All,
		Volume,
		Children
	}
}
