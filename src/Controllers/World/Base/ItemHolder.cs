/*
 * Holds one inventory slot: an item with an amount plus ammo, condition and fluid values. It can
 * be turned into a save model and asked how much of a given item still fits.
 */
using Controllers.MainManagers;
using Models;
using Models.Items;
using Models.SaveModels;

namespace Controllers.World.Base
{
    public class ItemHolder
    {
        /// <summary>
        /// The amount is kept as text with DataManager.RandomInt added, and the getter subtracts it
        /// again; setting 5 while RandomInt is 100 stores 105 and reads back 5.
        /// </summary>
        private string _amount;
        public int AmmoAmount;
        public float Condition;
        public float FluidAmount;

        public ItemHolder(ItemBase item, int amount, int ammoAmount = 0, float condition = -1, float fluidAmount = 0)
        {
            Amount = amount;
            Item = item;
            AmmoAmount = ammoAmount;
            Condition = condition;
            FluidAmount = fluidAmount;
        }

        public int Amount
        {
            get
            {
                // An unset amount reads as 0 and is initialised to the offset alone, which is how
                // a stored 0 looks.
                if (string.IsNullOrEmpty(_amount))
                {
                    _amount = DataManager.RandomInt.ToString();
                    return 0;
                }

                return int.Parse(_amount) - DataManager.RandomInt;
            }
            set { _amount = (value + DataManager.RandomInt).ToString(); }
        }

        public ItemBase Item { get; protected set; }

        public ItemHolderSaveModel GetModel()
        {
            ItemHolderSaveModel model = new ItemHolderSaveModel();
            model.ItemName = Item.Names[0];
            model.Amount = Amount;

            model.AmmoAmount = AmmoAmount;
            // Fluid amount is saved only for fluid cans and condition only for breakable items;
            // otherwise both are saved as 0.
            model.FluidAmount = Item.ItemCategory == ItemCategory.FluidCans ? FluidAmount : 0;
            model.Condition = Item.IsBreakable ? Condition : 0;
            return model;
        }

        /// <summary>
        /// An empty holder offers a full slot; a holder of the same item, matched by that item's
        /// first name, offers MaxInSlot minus Amount, so 20 minus 15 gives 5; any other item gets
        /// 0.
        /// </summary>
        public int GetFreeItemCapacity(ItemBase itemToCheck)
        {
            if (Item != null)
            {
                if (Item.Names.Contains(itemToCheck.Names[0]))
                {
                    return GetRestItemAmount();
                }

                return 0;
            }

            return itemToCheck.MaxInSlot;
        }

        private int GetRestItemAmount()
        {
            return Item.MaxInSlot - Amount;
        }
    }
}
