/*
 * Extends the inventory box panel for a garden bed. SetGardenBed binds the bed, its plant view and
 * its main inventory, and the plant button asks the bed to plant a seed. Each update switches
 * between the plant button and the plant view depending on whether something is planted.
 */
using Controllers;
using Controllers.World.Farming;
using NGUI.Scripts.Internal;
using UI.InventoryControllers;
using UnityEngine;

namespace UI.Farming
{
	public class GardenBedPanel : InventoryBoxPanel
	{
		public GameObject PlantButton;
		public CurrentPlantView PlantView;

		private GardenBedController _gardenBed;
		
		public override void Init(GameManager gameManager)
		{
			base.Init(gameManager);
			UIEventListener.Get(PlantButton).onClick += OnPlantClicked;
		}

		public void SetGardenBed(GardenBedController gardenBed)
		{
			_gardenBed = gardenBed;
			PlantView.Init(gardenBed);
			SetInventory(_gardenBed.MainInventory);
		}

		void OnPlantClicked(GameObject go)
		{
			_gardenBed.PlantSeed();
			PlantView.UpdateInfo();
		}
		
		protected override void OnUpdate()
		{
			base.OnUpdate();
			// Nothing happens until SetGardenBed has supplied a bed.
			if (gameObject.activeInHierarchy && _gardenBed != null)
			{
				if (_gardenBed.CurrentPlant != null)
				{
					// The plant button is hidden while the plant grows; once growth has finished
					// this branch leaves it as it is.
					if (!_gardenBed.IsGrowUpFinished)
					{
						if (PlantButton.activeSelf) PlantButton.SetActive(false);
					}
					if (!PlantView.gameObject.activeSelf)
					{
						PlantView.gameObject.SetActive(true);
					}
				}
				else
				{
					if (PlantView.gameObject.activeSelf)
					{
						PlantView.gameObject.SetActive(false);
					}
					if (!PlantButton.activeSelf)
					{
						PlantButton.SetActive(true);
					}
				}
			}
		}
	}
}
