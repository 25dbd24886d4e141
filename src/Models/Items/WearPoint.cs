/*
 * Body points where items are worn: head, body, legs or feet, with a trailing None.
 */
namespace Models.Items
{
	public enum WearPoint
	{
		Head,
		Body,
		Legs,
		Feet,
		None
	}
}
