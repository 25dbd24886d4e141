/*
 * Base for placeable items: it holds the placed and template prefab names, and its constructor
 * makes the item selectable.
 */
using System;
using ThirdParty.JSON;
using UnityEngine;
using WorkWithFiles;

namespace Models.Items
{
    [Serializable]
    public class ItemGroundPlaced : ItemBase
    {
        public string Prefab;
        public string TemplatePrefab;
        public ItemGroundPlaced() : base()
        {
            IsSelectable = true;
        }
    }
}
