/*
 * Kinds of loot: simple loot plus two gas station variants, one of them for fuel.
 */
namespace Models
{
	public enum LootType
	{
		Simple,
		GasStation,
		GasStationFuel
	}
}
