/*
 * Shows the plant growing in a garden bed. Init stores the bed and fills the icon, title and yield
 * text, and UpdateInfo repeats that after planting. Update calls Refresh every frame, which
 * measures growth from wall-clock time since planting and shows it as a fill amount and the
 * remaining time.
 */
using System;
using Controllers.World.Farming;
using Models;
using Models.Items;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.Farming
{
	public class CurrentPlantView : MonoBehaviour
	{
		public UISprite PlantIcon;
		public UILabel PlantTitle;
		public UILabel PlantDescription;
		public UILabel TimeProgressLabel;
		public UISprite TimeProgressSprite;

		public UILabel WaterLabel;
		public UISprite WaterProgressSprite;
		
		private GardenBedController _gardenBed;

		public void Init(GardenBedController gardenBed)
		{
			_gardenBed = gardenBed;
			UpdateInfo();
		}

		public void UpdateInfo()
		{
			// With no plant the labels keep whatever they showed before.
			if (_gardenBed.CurrentPlant != null)
			{
				var plantItem = FactoryManager.ItemBasePool.GetItem(_gardenBed.CurrentPlant.FinalItemName);
				PlantIcon.spriteName = plantItem.Icon;
				PlantTitle.text = Localization.Get(plantItem.LocalizedName);
				// The format string comes from localization and receives the item's localized name
				// and the final amount.
				PlantDescription.text = string.Format(Localization.Get("ui-you_will_get"), Localization.Get(plantItem.LocalizedName), _gardenBed.CurrentPlant.FinalItemAmount);
			}
		}

		public void Refresh()
		{
			// Does nothing while hidden, before Init, without a plant, or once the bed reports
			// that growth has finished.
			if (gameObject.activeInHierarchy && _gardenBed != null && _gardenBed.CurrentPlant != null && !_gardenBed.IsGrowUpFinished)
			{
				var plantTime = _gardenBed.PlantTime;
				var currentTime = DateTime.Now;
				var timeSpan = currentTime.Subtract(plantTime);
				// Progress is elapsed seconds over total growth seconds; 3 hours after planting a
				// 12-hour plant gives 10800 / 43200 = 0.25.
				var progress = (float)(timeSpan.TotalSeconds /(_gardenBed.CurrentPlant.HoursToGrow * 3600.0f));
				// Past the growth duration the bar is clamped to full and the remaining time is
				// shown as zero rather than negative.
				if (progress > 1.0f)
				{
					progress = 1.0f;
					TimeProgressSprite.fillAmount = progress;
					TimeProgressLabel.text = GameHelper.GetLocalizedTimeSpan(TimeSpan.Zero);
				}
				else
				{
					TimeProgressSprite.fillAmount = progress;
					// Remaining time comes from the bed's own finish time, not from the progress
					// value computed above.
					TimeProgressLabel.text = GameHelper.GetLocalizedTimeSpan(_gardenBed.FinishGrowTime.Subtract(DateTime.Now));
				}
			}
		}

		void Update()
		{
			Refresh();
		}
	}
}
