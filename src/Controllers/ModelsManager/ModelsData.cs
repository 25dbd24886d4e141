/*
 * Static tables built from the reference data: items and shop packages (reference Items, each entry
 * dispatched by its "type" field to the matching GetModel), producer templates, plants, world time,
 * settings presets and animal templates.
 */
using System.Collections.Generic;
using Controllers.GameReferences;
using Controllers.World.Farming;
using Models;
using Models.GameSettings;
using Models.GameWorldData;
using Models.Items;
using Models.Items.SpecialItems;
using ThirdParty.JSON;
using UnityEngine;
using WorkWithFiles;

namespace Controllers.ModelsManager
{
	/// <summary>
	/// Initialize builds every table from scratch and replaces the earlier ones. The tables are
	/// static, so they are null before it first runs and are then shared by all instances.
	/// </summary>
	public class ModelsData
	{
		/// <summary>
		/// AllItems and ShopItems split the Items reference between them: models whose IsPackage is
		/// true go to ShopItems, all others to AllItems, each keyed by the model's first name.
		/// </summary>
		public static Dictionary<string, ItemBase> AllItems { get; private set; }
		public static Dictionary<string, ItemBase> ShopItems { get; private set; }
		public static Dictionary<string, ProducerTemplate> ProducerTemplates { get; private set; }
		public static Dictionary<string, PlantModel> PlantTemplates { get; private set; }
		public static Dictionary<string, AnimalTemplate> AnimalTemplates { get; private set; }
		public static Dictionary<string, GameSettingsPreset> GameSettingsPresets { get; private set; }
		/// <summary>
		/// Built from a single reference object, unlike the keyed tables above.
		/// </summary>
		public static GameWorldTimeData GameWorldData { get; private set; }

		public void Initialize(GameManager gameManager)
		{
			var references = gameManager.ReferencesManager;

			AllItems = new Dictionary<string, ItemBase>();
			ShopItems = new Dictionary<string, ItemBase>();
			// The Items reference is walked as a list and its keys are ignored; Read parses the
			// reference text again on each call.
			foreach (var itemJson in Read(references, ReferencesNames.Items).list)
			{
				string type = MyJsonHelper.GetStringField(itemJson, "type", string.Empty);
				// A later entry with the same first name replaces the earlier one in its table
				// without any error.
				var item = CreateItem(type, itemJson);
				// A missing "type" field reads as an empty string and maps to null, just like an
				// unknown type; the entry is logged and skipped, and the remaining items still
				// load.
				if (item == null)
				{
					Debug.LogError("Unknown item type: " + type);
					continue;
				}
				(item.IsPackage ? ShopItems : AllItems)[item.Names[0]] = item;
			}

			ProducerTemplates = new Dictionary<string, ProducerTemplate>();
			var producersJson = Read(references, ReferencesNames.ProducerTemplates);
			// Each keyed reference pairs keys[i] with list[i] by index; if a key repeats, the last
			// entry wins.
			for (int i = 0; i < producersJson.keys.Count; i++)
			{
				ProducerTemplates[producersJson.keys[i]] = new ProducerTemplate(producersJson.list[i]);
			}

			PlantTemplates = new Dictionary<string, PlantModel>();
			var plantsJson = Read(references, ReferencesNames.PlantsData);
			for (int i = 0; i < plantsJson.keys.Count; i++)
			{
				// Unlike the other templates, a plant model is also given its key.
				PlantTemplates[plantsJson.keys[i]] = new PlantModel(plantsJson.list[i], plantsJson.keys[i]);
			}

			AnimalTemplates = new Dictionary<string, AnimalTemplate>();
			var animalsJson = Read(references, ReferencesNames.Animals);
			for (int i = 0; i < animalsJson.keys.Count; i++)
			{
				AnimalTemplates[animalsJson.keys[i]] = new AnimalTemplate(animalsJson.list[i]);
			}

			GameSettingsPresets = new Dictionary<string, GameSettingsPreset>();
			var presetsJson = Read(references, ReferencesNames.GameSettingsPresets);
			for (int i = 0; i < presetsJson.keys.Count; i++)
			{
				GameSettingsPresets[presetsJson.keys[i]] = new GameSettingsPreset(presetsJson.list[i]);
			}

			GameWorldData = new GameWorldTimeData(Read(references, ReferencesNames.GameWorldTimeData));

			// Only the two item tables are counted in the log; the template tables are not.
			Debug.Log("Models data loaded: " + AllItems.Count + " items, " + ShopItems.Count + " shop packages");
		}

		private static JSONObject Read(ReferencesManager references, ReferencesNames name)
		{
			return new JSONObject(references.GetReference(name));
		}

		private static ItemBase CreateItem(string type, JSONObject json)
		{
			// The dispatch is an exact, case-sensitive match on the type string. Each case passes
			// the whole entry to that class's GetModel, and any unlisted type gives null.
			switch (type)
			{
				case "tool": return ItemTool.GetModel(json);
				case "firearm": return ItemFirearm.GetModel(json);
				case "ammo": return ItemAmmo.GetModel(json);
				case "arrow": return ItemArrow.GetModel(json);
				case "bow": return ItemBow.GetModel(json);
				case "construction_tool": return ItemConstructionTool.GetModel(json);
				case "torch": return ItemTorch.GetModel(json);
				case "raft_hand_item": return RaftBaseHandItem.GetModel(json);
				case "workbench": return ItemWorkbench.GetModel(json);
				case "resource": return ItemResource.GetModel(json);
				case "food": return ItemFood.GetModel(json);
				case "medical": return ItemMedical.GetModel(json);
				case "seed": return ItemSeed.GetModel(json);
				case "fluid_can": return ItemFluidCan.GetModel(json);
				case "liquid": return ItemLiquid.GetModel(json);
				case "clothing": return ItemClothing.GetModel(json);
				case "construction": return ItemConstruction.GetModel(json);
				case "construction_custom": return ItemConstructionCustom.GetModel(json);
				case "decor": return ItemDecor.GetModel(json);
				case "farming": return ItemFarming.GetModel(json);
				case "furniture": return ItemFurniture.GetModel(json);
				case "convertor": return ItemConvertor.GetModel(json);
				case "electric_generator": return ItemElectricGenerator.GetModel(json);
				case "electric_consumer": return ItemElectricConsumer.GetModel(json);
				case "outside": return ItemOutside.GetModel(json);
				case "spare_part": return ItemSparePart.GetModel(json);
				case "blueprint": return ItemBlueprint.GetModel(json);
				case "shop_package": return ItemShopPackageOfItems.GetModel(json);
				default: return null;
			}
		}
	}
}
