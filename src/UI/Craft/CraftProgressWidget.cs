/*
 * Shows a fill bar for the player's current craft. Update polls the craft controller each frame,
 * turns the widget and animation on when a craft appears, sets the fill from its total progress,
 * and turns both off once no craft is active.
 */
using UI.HUD;
using UnityEngine;

namespace UI.Craft
{
	public class CraftProgressWidget : UiBaseWidget
	{
		public NGUI.Scripts.UI.UISprite FillSprite;
		public Animation CraftAnimation;

		/// <summary>
		/// Records whether Update has switched the widget on, so Enable, Disable and the animation
		/// calls run only when the state changes.
		/// </summary>
		private bool _enabled;
		
		protected override void OnInitialize()
		{
			_enabled = false;
			Disable();
		}

		private void Update()
		{
			if (GameManager != null)
			{
				var currentCraft = GameManager.LevelManager.Player.CraftController.CurrentCraft;
				if (currentCraft != null)
				{
					if (!_enabled)
					{
						Enable();
						CraftAnimation.Play();
						_enabled = true;
					}
					FillSprite.fillAmount = currentCraft.GetTotalProgress();
				}
				else
				{
					if (_enabled)
					{
						CraftAnimation.Stop();
						Disable();
						_enabled = false;
					}
				}
			}
		}

	}
}
