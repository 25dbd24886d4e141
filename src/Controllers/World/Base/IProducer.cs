/*
 * Contract for objects that hold item-and-count products and produce an item holder from one of
 * them.
 */
namespace Controllers.World.Base
{
	using System.Collections.Generic;
	using Models.Items;
	
	public interface IProducer
	{
		List<KeyValuePair<ItemBase, int>> Products { get; set; }
		int ProductSize { get; set; }

		ItemHolder Produce(KeyValuePair<ItemBase, int> item, int idx, int count);
	}
}
