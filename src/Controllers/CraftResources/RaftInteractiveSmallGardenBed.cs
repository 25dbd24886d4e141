/*
 * Runs a timed potato bed on the raft: starting it takes one raw potato from the player, the plant
 * grows in scale as the base class advances progress, and using the finished bed gives three
 * potatoes back. CanStart, OnStartProcess, OnUpdate and UseOnFinished are hooks run by the base
 * class, while SetProgressAmount rebuilds a growing bed from a progress fraction instead of a
 * fresh start.
 */
using Controllers.World.Base;
using Models;
using Models.Items;
using UnityEngine;

namespace Controllers.CraftResources
{
    public class RaftInteractiveSmallGardenBed : RaftInteractiveInTimeItemController
    {
        public GameObject PlantObject;
        private Vector3 _initPlantScale;
        private ItemBase _currentItem;

        protected override void OnCreateItem()
        {
            base.OnCreateItem();
            PlantObject.SetActive(false);
            // The scale is read once at creation, so later growth always multiplies from the
            // authored size rather than from an already grown one.
            _initPlantScale = PlantObject.transform.localScale;
            MaxWorkTime = 120;
        }

        protected override bool CanStart()
        {
            var itemsCount = Player.Inventory.GetAmountResourceByName("raw_potato");
            return itemsCount > 0;
        }

        public override void SetProgressAmount(float amount)
        {
            if (amount > 0)
            {
                _currentItem = FactoryManager.ItemBasePool.GetItem("raw_potato");
                MaxWorkTime = 120;
                // The fraction is turned back into elapsed seconds against the fixed 120-second
                // grow time, so 0.5 puts the bed 60 seconds in; zero or less leaves the bed
                // untouched.
                CurrentWorkTime = amount * MaxWorkTime;
                PlantObject.SetActive(true);
                ItemState = InteractiveItemState.Working;
            }
        }

        protected override void OnStartProcess()
        {
            base.OnStartProcess();
            PlantObject.SetActive(true);
            var itemsCount = Player.Inventory.GetAmountResourceByName("raw_potato");
            if (itemsCount > 0)
            {
                Player.Inventory.RemoveAmountResourceByName("raw_potato", 1);
                _currentItem = FactoryManager.ItemBasePool.GetItem("raw_potato");
                MaxWorkTime = 120;
            }
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            if (ItemState == InteractiveItemState.Working)
            {
                // The 0.1 offset keeps a just-planted sprout visible: at progress 0 it is drawn at
                // a tenth of full size, and at progress 1 at 1.1 times.
                PlantObject.transform.localScale = _initPlantScale * (ProgressAmount + 0.1f);
            }
        }

        protected override void OnFinishProcess()
        {
            base.OnFinishProcess();
        }

        protected override void UseOnFinished()
        {
            base.UseOnFinished();
            // _currentItem is set only in OnStartProcess and SetProgressAmount, so the harvest
            // relies on one of them having run first.
            if (_currentItem.Names.Contains("raw_potato"))
            {
                Player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("raw_potato", 3));
                PlantObject.SetActive(false);
                ItemState = InteractiveItemState.ReadyToStart;
            }
        }

    }
}
