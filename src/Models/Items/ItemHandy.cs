/*
 * Base for items held in hand: it keeps the in-hand prefab name and marks the item selectable on
 * construction.
 */
using System;
using ThirdParty.JSON;
using UnityEngine;
using WorkWithFiles;

namespace Models.Items
{
    [Serializable]
    public class ItemHandy : ItemBase
    {
        public string InHandPrefab;
        public ItemHandy() : base()
        {
            IsSelectable = true;
        }
    }
}
