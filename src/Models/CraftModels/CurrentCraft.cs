/*
 * The craft in progress: which item, how many, and how much craft time is done. Time advances
 * SpeedCoeff times faster than real time (a workbench speeds it up); the craft is complete when the
 * done time reaches the item's craft time multiplied by the amount.
 */
using System;
using Models.Items;
using UnityEngine;

namespace Models.CraftModels
{
    public class CurrentCraft
    {
        private float _doneTime;

        public ItemBase Item { get; private set; }

        public int ItemAmount { get; private set; }

        public float SpeedCoeff { get; set; }

        public CurrentCraft()
        {
            SpeedCoeff = 1f;
        }

        public void SetData(string itemName, int amount)
        {
            Item = FactoryManager.ItemBasePool.GetItem(itemName);
            ItemAmount = amount;
        }

        public void SetStartTime(DateTime startTime, float speedCoeff)
        {
            SpeedCoeff = speedCoeff;
            _doneTime = (float)(DateTime.Now - startTime).TotalSeconds * speedCoeff;
        }

        public void Update(float deltaTime)
        {
            _doneTime += deltaTime * SpeedCoeff;
        }

        public float GetTotalProgress()
        {
            float totalTime = Item.CraftTime * ItemAmount;
            if (totalTime <= 0f)
            {
                return 1f;
            }
            return Mathf.Clamp01(_doneTime / totalTime);
        }
    }
}
