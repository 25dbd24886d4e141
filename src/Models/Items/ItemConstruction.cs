/*
 * Building-piece definition read from JSON. GetModel fills the shared item fields plus prefab and
 * template prefab names, stack settings and recipe. It then maps the construction_type string to a
 * ConstructionObjectType and reads an optional list of positions. Every construction item is
 * selectable and belongs to the Construction craft category.
 */
using Controllers.LockedData;
using ThirdParty.JSON;
using UnityEngine;
using System.Collections.Generic;
using WorkWithFiles;

namespace Models.Items
{
    public class ItemConstruction : ItemBase
    {
        public string Prefab;
    	/// <summary>
    	/// Prefab name read from template_prefab; empty when missing.
    	/// </summary>
    	public string TemplatePrefab;
        /// <summary>
        /// Stays at the enum's zero value when construction_type is missing or matches none of the
        /// strings below.
        /// </summary>
        public ConstructionObjectType ConstructionType;

		/// <summary>
		/// Null unless the JSON has a positions field; each entry becomes one Vector3.
		/// </summary>
		public List<Vector3> Positions;

        public ItemConstruction() : base()
        {
	        CraftCategory = Items.CraftCategory.Construction;
            // Construction items are selectable, unlike the base default.
            IsSelectable = true;
        }

        public static ItemConstruction GetModel(JSONObject jsonObj)
        {
            ItemConstruction itemConstruction = new ItemConstruction
            {
	            Names = MyJsonHelper.GetListStringField(jsonObj, "names"),
	            LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty),
	            Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty),
	            Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", string.Empty),
            	TemplatePrefab = MyJsonHelper.GetStringField(jsonObj, "template_prefab", string.Empty)
            };

	        var localizedDescription = MyJsonHelper.GetStringField(jsonObj, "localized_description", string.Empty);
	        if (!string.IsNullOrEmpty(localizedDescription))
	        {
		        itemConstruction.LocalizedDescription = localizedDescription;
	        }
	        
	        itemConstruction.ShopPrice = new LockedInt();
	        itemConstruction.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0);

	        itemConstruction.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0.0f);
            itemConstruction.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0.0f);

            // Read here, so a holder created for this item starts at this condition.
            itemConstruction.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0.0f);

            itemConstruction.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false);

            itemConstruction.IsStackable = MyJsonHelper.GetBoolField(jsonObj, "is_stackable", false);
            // A missing max_in_slot gives 0, not the base default of 1.
            itemConstruction.MaxInSlot = MyJsonHelper.GetIntField(jsonObj, "max_in_slot", 0);

            itemConstruction.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");

            var type = MyJsonHelper.GetStringField(jsonObj, "construction_type", string.Empty);
	        // The chain matches exact, case-sensitive strings. Most names line up with the enum,
	        // but foundation_stairs maps to StairsFoundation and foundation_stairs_triangle to
	        // StairsFoundationTriangle, so a new type needs both its string and a branch here.
	        if (type == "foundation")
	        {
		        itemConstruction.ConstructionType = ConstructionObjectType.Foundation;
	        }
	        else if (type == "wall")
	        {
		        itemConstruction.ConstructionType = ConstructionObjectType.Wall;
	        }
            else if (type == "wall_window")
	        {
		        itemConstruction.ConstructionType = ConstructionObjectType.WallWindow;
	        }
	        else if (type == "wall_door")
	        {
		        itemConstruction.ConstructionType = ConstructionObjectType.WallDoor;
	        }
            else if (type == "stairs")
	        {
		        itemConstruction.ConstructionType = ConstructionObjectType.Stairs;
	        }
            else if (type == "ceiling")
	        {
		        itemConstruction.ConstructionType = ConstructionObjectType.Ceiling;
	        }
            else if (type == "foundation_rounded")
	        {
		        itemConstruction.ConstructionType = ConstructionObjectType.FoundationRounded;
	        }
	        else if (type == "roof_edge")
	        {
		        itemConstruction.ConstructionType = ConstructionObjectType.RoofEdge;
	        }
	        else if (type == "roof_corner")
	        {
		        itemConstruction.ConstructionType = ConstructionObjectType.RoofCorner;
	        }
            else if (type == "roof_corner_inner")
	        {
		        itemConstruction.ConstructionType = ConstructionObjectType.RoofCornerInner;
	        }
	        else if (type == "roof_flat")
	        {
		        itemConstruction.ConstructionType = ConstructionObjectType.RoofFlat;
	        }
            else if (type == "foundation_stairs")
            {
	            itemConstruction.ConstructionType = ConstructionObjectType.StairsFoundation;
            }
            else if (type == "foundation_stairs_triangle")
            {
	            itemConstruction.ConstructionType = ConstructionObjectType.StairsFoundationTriangle;
            }
            else if (type == "wall_half")
            {
	            itemConstruction.ConstructionType = ConstructionObjectType.WallHalf;
            }
            else if (type == "foundation_fence_rounded")
            {
	            itemConstruction.ConstructionType = ConstructionObjectType.FoundationFenceRounded;
            }
            else if (type == "pillar")
            {
	            itemConstruction.ConstructionType = ConstructionObjectType.Pillar;
            }
            
            // Without a positions field the list stays null rather than empty.
            if (jsonObj.HasField("positions"))
            {
	            itemConstruction.Positions = new List<Vector3>();
	            
	            var positions = jsonObj["positions"].list;
	            
	            foreach (var position in positions)
	            {
	            	// Each position is read as an array whose first three numbers are x, y and z;
	            	// [1, 0, 2] becomes Vector3(1, 0, 2).
	            	var finalPos = new Vector3(position[0].f, position[1].f, position[2].f);
	            	itemConstruction.Positions.Add(finalPos);
	            }
            }

            return itemConstruction;
        }
    }
}
