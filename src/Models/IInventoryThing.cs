/*
 * Contract for objects whose inventory is read and replaced as a whole list of InventoryBase
 * entries.
 */
using System.Collections.Generic;
using Controllers;

namespace Models
{
	public interface IInventoryThing
	{
		List<InventoryBase> GetInventoryList();

		void SetInventoryList(List<InventoryBase> inventoryList);
	}
}
