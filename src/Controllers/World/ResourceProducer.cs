/*
 * A harvestable world resource: on Init it rolls a random stock for each product from its type's
 * template and a random per-hit yield. A hit from a mining tool picks one product, scales the
 * yield, moves the result into the player's inventory and grants achievement and stat progress.
 * Once every stock is used up and the template allows it, the producer unregisters and destroys
 * itself a second later. Init must run before Hit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Controllers.World.Base;
using Models;
using Models.Base;
using Models.Items;
using Models.PlayerItems.ItemControllers;
using NGUI.Scripts.Internal;
using UnityEngine;
using Random = UnityEngine.Random;


namespace Controllers.World
{
	public class ResourceProducer : HitableProducer
	{
		public override List<KeyValuePair<ItemBase, int>> Products { get; set; }
		public override int ProductSize { get; set; }
		public int GlobalId { get; set; }
		public bool OnDestroyState { get; set; }	
		public bool SelfDestroyWhenEmpty { get; set; }


		public ResourceProducerType ProducerType;

		private bool _initialized;
		private double _timeToRefresh;
		private PlayerViewController _player;

		

		#region interface_methods

		/// <summary>
		/// SetSettings and the player cache both happen here, so a producer that skipped Init has
		/// no products and no player for Hit.
		/// </summary>
		public override void Init(GameManager gameManager)
		{
			base.Init(gameManager);
			
			SetSettings();
			_initialized = true;
			_player = gameManager.LevelManager.Player;

		}

		public override void Hit(ItemBase weaponItem, float miningFactor)
		{
			var tool = weaponItem as ItemTool;
			if (tool != null && tool.IsMining)
			{
				// The product is chosen uniformly, including one already used up, in which case
				// Produce returns null and nothing is added.
				var idx = Random.Range (0, Products.Count);
				var product = Products[idx];
				// Example: ProductSize 4 and miningFactor 0.6 give Floor(2.4) = 2.
				var prodAmount = (int)Math.Floor(ProductSize*miningFactor);
				
				var holder = Produce(product, idx, prodAmount);
				if (holder != null && holder.Amount > 0)
				{
					_player.Inventory.Add(holder);
					string strToShow = string.Format(Localization.Get("item_added_to_inventory"), holder.Amount + " " + Localization.Get(holder.Item.LocalizedName));

					// Matching goes by the item's Names list, so an item listing both counts only
					// as wood.
					if (holder.Item.Names.Contains("Wood"))
					{
						GameManager.DataManager.SocialManager.AchievementsController.Increment(AchievementType.Lumberjack, holder.Amount);
					}
					else if (holder.Item.Names.Contains("Stone"))
					{
						GameManager.DataManager.SocialManager.AchievementsController.Increment(AchievementType.Miner, holder.Amount);
					}

                    _player.PlayerStatsManager.UpgradableStats["Strength"].AddPoints(0.05f);
                    _player.PlayerStatsManager.UpgradableStats["Agility"].AddPoints(0.025f);
				}
			}
		}

		public override MaterialType GetMaterialType() {
			if (ProducerType == ResourceProducerType.Tree || ProducerType == ResourceProducerType.WoodLogs)
			{
				return MaterialType.Wood;
			}
			return MaterialType.Stone;
		}

		#endregion

		
		#region not_interface_methods

		
		/// <summary>
		/// Stores the remaining count even when it goes negative and hands out at most what was
		/// left: with 3 in stock and count 5, the entry becomes -2 and the holder carries 3. A zero
		/// count yields a holder of amount 0, which Hit does not add to the inventory.
		/// </summary>
		public override ItemHolder Produce(KeyValuePair<ItemBase, int> item, int idx, int count)
		{
			if (item.Value > 0)
			{
				var left = item.Value - count;
				Products[idx] = new KeyValuePair<ItemBase, int>(item.Key, left);
				
				if (left <= 0 && SelfDestroyWhenEmpty && Products.All(p => p.Value <= 0))
				{
					StartCoroutine(SelfDestroy());
					return new ItemHolder(item.Key, item.Value);
				}
				return new ItemHolder(item.Key, Math.Min(count, item.Value));
			}
			if (SelfDestroyWhenEmpty && Products.All(p => p.Value <= 0))
			{
				StartCoroutine(SelfDestroy());
			}
			return null;
		}

		private void SetSettings()
		{
			var template = FactoryManager.ResourceProducerTemplatesPool.GetTemplate(ProducerType);
			Products = new List<KeyValuePair<ItemBase, int>> ();
			
			//items
			foreach(var data in template.Resources)
			{
				Products.Add(new KeyValuePair<ItemBase, int>(
					FactoryManager.ItemBasePool.GetItem (data.Key),
					Random.Range(data.Value.Min, data.Value.Max)));
			}
			
			//product size
			ProductSize = Random.Range(template.ProductSize.Min, template.ProductSize.Max);
			SelfDestroyWhenEmpty = template.SelfDestroyWhenEmpty;
		}

		private IEnumerator SelfDestroy()
		{
			GameManager.LevelManager.WorldObjectsCreator.RemoveResourceSpawner(this);
			OnDestroyState = true;
			yield return new WaitForSeconds(1);
			
			DestroyObject();
		}	
		
		public void DestroyObject()
		{
			Destroy(gameObject);
		}

		#endregion
	}
}
