/*
 * Runs the game's model classes inside the test process: it loads the shipped references into
 * ModelsData, times a CurrentCraft, and records the order of Enter and Exit calls in
 * FiniteStateMachine. LoadModels fills ModelsData's static tables, which the item and craft tests
 * then read. The collection attribute places this class with the other in-process tests, so none
 * of them run in parallel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Controllers;
using Controllers.GameReferences;
using Controllers.ModelsManager;
using Models.CraftModels;
using Models.Items;
using Models.Items.SpecialItems;
using ThirdParty.JSON;
using Tools.FiniteStateMachine;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// The rules the game's own classes written for this build rest on: item kinds, the state machine, craft progress.
	[Collection("Game in this process")]
	public class ModelsTests
	{
		/// <summary>
		/// Maps each type string in the Items reference to the class its entry must become; a type
		/// found in the data but absent here makes the lookup in the first test throw
		/// KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<string, Type> Kinds = new Dictionary<string, Type>
		{
			["tool"] = typeof(ItemTool), ["firearm"] = typeof(ItemFirearm), ["ammo"] = typeof(ItemAmmo), ["arrow"] = typeof(ItemArrow),
			["bow"] = typeof(ItemBow), ["construction_tool"] = typeof(ItemConstructionTool), ["torch"] = typeof(ItemTorch),
			["raft_hand_item"] = typeof(RaftBaseHandItem), ["workbench"] = typeof(ItemWorkbench), ["resource"] = typeof(ItemResource),
			["food"] = typeof(ItemFood), ["medical"] = typeof(ItemMedical), ["seed"] = typeof(ItemSeed), ["fluid_can"] = typeof(ItemFluidCan),
			["liquid"] = typeof(ItemLiquid), ["clothing"] = typeof(ItemClothing), ["construction"] = typeof(ItemConstruction),
			["construction_custom"] = typeof(ItemConstructionCustom), ["decor"] = typeof(ItemDecor), ["farming"] = typeof(ItemFarming),
			["furniture"] = typeof(ItemFurniture), ["convertor"] = typeof(ItemConvertor), ["electric_generator"] = typeof(ItemElectricGenerator),
			["electric_consumer"] = typeof(ItemElectricConsumer), ["outside"] = typeof(ItemOutside), ["spare_part"] = typeof(ItemSparePart),
			["blueprint"] = typeof(ItemBlueprint), ["shop_package"] = typeof(ItemShopPackageOfItems)
		};

		// Loads the shipped references, with one item of a kind nobody knows added.
		private static (JSONObject items, List<string> errors) LoadModels()
		{
			var references = new ReferencesManager();
			references.Initialize(null);
			references.LoadReferencesDevMode();
			// The items are parsed before the extra entry is appended, so the test loop sees only
			// the shipped items.
			var items = new JSONObject(references.References["Items"]);
			// TrimEnd(']') strips every trailing bracket, so this only works when the Items text
			// ends in a single ]; the bracket is put back after the unknown spaceship entry.
			references.References["Items"] = references.References["Items"].TrimEnd().TrimEnd(']') + ",{\"type\":\"spaceship\",\"names\":[\"rocket\"]}]";
			// ModelsData.Initialize takes a GameManager, so one is made on a temporary GameObject
			// and given the loaded references through reflection on its ReferencesManager
			// property.
			var gameManager = new GameObject("models").AddComponent<GameManager>();
			typeof(GameManager).GetProperty("ReferencesManager").SetValue(gameManager, references);
			var errors = new List<string>();
			// Every log message raised during Initialize is collected as its type and text, for
			// example Error Unknown item type: spaceship. The handler is removed right after, so
			// later logs stay out of the list.
			Application.LogCallback collect = (condition, trace, type) => errors.Add(type + " " + condition);
			Application.logMessageReceived += collect;
			new ModelsData().Initialize(gameManager);
			Application.logMessageReceived -= collect;
			// DestroyImmediate removes the temporary object at once instead of waiting for the end
			// of a frame, which never comes here.
			Object.DestroyImmediate(gameManager.gameObject);
			return (items, errors);
		}

		[Fact]
		public void EachItemKindIsReadByItsOwnClassAndAnUnknownKindIsReported()
		{
			var (items, errors) = LoadModels();

			foreach (var entry in items.list)
			{
				string kind = entry["type"].str;
				// shop_package entries are looked up in ShopItems and every other kind in
				// AllItems, each under the first of its names.
				var table = kind == "shop_package" ? ModelsData.ShopItems : ModelsData.AllItems;
				Assert.IsType(Kinds[kind], table[entry["names"].list[0].str]);
			}

			Assert.Contains("Error Unknown item type: spaceship", errors);
			// rocket is the only name of the spaceship entry, so the unknown kind must have been
			// skipped, not added.
			Assert.False(ModelsData.AllItems.ContainsKey("rocket"));
		}

		[Fact]
		public void CraftProgressCountsEveryItemOfTheCraftAndRunsFasterAtASpeedUp()
		{
			// Called only to fill ModelsData; its returned items and errors are not used here.
			LoadModels();
			var craft = new CurrentCraft();
			craft.SetData("wood_plank", 2);
			// The assertions treat CraftTime as one item's time: a craft of 2 that has run for one
			// CraftTime stands at 0.5.
			float time = craft.Item.CraftTime;

			craft.Update(time);
			Assert.Equal(0.5f, craft.GetTotalProgress(), 3);

			// Starting half a CraftTime ago at speed 2 covers one item's time, which again gives
			// 0.5. A further full CraftTime at that speed must end at exactly 1, not beyond it.
			craft.SetStartTime(DateTime.Now.AddSeconds(-time / 2), 2f);
			Assert.Equal(0.5f, craft.GetTotalProgress(), 2);
			craft.Update(time);
			Assert.Equal(1f, craft.GetTotalProgress());
		}

		/// <summary>
		/// Parameters shared by the test machine's states, which write to Log so the order of their
		/// calls can be checked.
		/// </summary>
		private class Steps
		{
			public readonly List<string> Log = new List<string>();
		}

		private class First : State<Steps>
		{
			public override void Enter()
			{
				StateParams.Log.Add("first enter");
			}

			public override void Exit()
			{
				StateParams.Log.Add("first exit");
			}
		}

		private class Second : State<Steps>
		{
			public override void Enter()
			{
				// Records whether the machine already reports this state as current while its
				// Enter runs.
				StateParams.Log.Add("second enter: " + (Fsm.CurrentState == this));
			}
		}

		[Fact]
		public void GoingToAStateExitsTheOldOneBeforeEnteringTheNew()
		{
			var machine = new FiniteStateMachine<Steps>();
			machine.GoTo<First>();
			machine.GoTo<Second>();

			// First's exit comes before Second's enter, and by then CurrentState is already
			// Second.
			Assert.Equal(new[] { "first enter", "first exit", "second enter: True" }, machine.StateParams.Log);
			Assert.IsType<Second>(machine.CurrentState);
		}
	}
}
