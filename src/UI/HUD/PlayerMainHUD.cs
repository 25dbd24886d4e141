/*
 * Owns the main in-game HUD widgets. Init passes the game manager to each sub-view, creates and
 * hides the options view, wires the options button and starts in Simple mode. SwitchHudMode
 * enables or disables each widget group by mode and remembers the mode it left, so
 * SwitchToPreviousHudMode can return to it. Show, Hide and ToggleView only flip a flag.
 */
using Controllers;
using UI.InventoryControllers;
using UnityEngine;
using UI.Menu;

namespace UI.HUD
{
    public class PlayerMainHUD : MonoBehaviour
    {
		public UiPlayerLifeStatsView LifeStatsView;
		public UiGoldInfoWidget GoldInfo;
		public UiAddedInfoItemsView AddedItemsWidget;
		public UiScreenCenterView ScreenCenter;
		public UiFishingWidget FishingWidget;
		public UiActionButtonsView ActionButtons;
		public UiConstructionButtonsView ConstructionButtons;
		public UiModeButtonsView ModeButtons;
  		public UiScreenEffectsController UiScreenEffects;
		public JoystickView JoystickView;
	    public QuickslotsPanel QuickSlotsPanel;
	    public GameObject OptionsButton;
	    private UiIngameOptionsView _optionsView;
		private bool _initialized;
		private bool _isShowing;

		public MainHudMode HudMode { get; private set; }
		public MainHudMode PreviousHudMode { get; private set; }

		private GameManager _gameManager;
		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
			LifeStatsView.Initialize(gameManager);
			ScreenCenter.Initialize(gameManager);
			ActionButtons.Initialize(gameManager);

			ConstructionButtons.Initialize(gameManager);

			ModeButtons.Initialize(gameManager);
			FishingWidget.Initialize(gameManager);

			GoldInfo.Initialize(gameManager);
			// The game time widget is found among the children rather than through a field.
			GetComponentInChildren<UiGameTimeWidget>().Initialize(gameManager);
 			AddedItemsWidget.Initialize(gameManager);

			JoystickView.Initialize();

		    // The options panel is created through the display manager and hidden at once, so the
		    // button below toggles a view that already exists.
		    _optionsView = _gameManager.DisplayManager.ShowView("IngameOptionsPanel", null) as UiIngameOptionsView;
		    _optionsView.Init(_gameManager);
		    _optionsView.Hide();
            NGUI.Scripts.Internal.UIEventListener.Get(OptionsButton).onClick += OptionsButtonPressed;

            // SwitchHudMode on the next line overwrites this with the current HudMode, which still
            // holds the enum's default value at this point.
            PreviousHudMode = MainHudMode.Simple;
			SwitchHudMode(MainHudMode.Simple);

			_initialized = true;
			Hide();
		}

		public void SetCenterInfoText(string textStr)
		{
			ScreenCenter.CentralInfoLabel.text = textStr;
		}

		public void ShowLogText(string textStr)
		{
			// Messages sent while the log object is inactive in the hierarchy are dropped, not
			// queued.
			if (ScreenCenter.InfoLog.gameObject.activeInHierarchy)
			{
				ScreenCenter.InfoLog.ShowText(textStr);
			}
		}

		public void OptionsButtonPressed(GameObject go)
		{
            if (_optionsView.IsShowing)
            {
                _optionsView.Hide();
            }
		    else
		    {
                _optionsView.Show();
            }
		}

		public void EnableConstructionHelpButtons(bool enableButtons)
		{
			if (enableButtons)
			{
				ConstructionButtons.Enable();
			}
			else
			{
				ConstructionButtons.Disable();
			}
		}
		
		public void Show()
		{
			_isShowing = true;
		}

		public void Hide()
		{
			_isShowing = false;
		}

		/// <summary>
		/// Flips between Show and Hide based on the flag they set; nothing else in this class reads
		/// that flag.
		/// </summary>
		public void ToggleView()
		{
			if (_isShowing)
			{
				Hide();
			}
			else
			{
				Show();
			}
		}

		public void ShowDamageEffect()
		{
			UiScreenEffects.ShowDamageEffect();
		}

		private void OnDestroy()
		{
		}

		public void EnableWorkbenchMarker(bool needEnable)
		{

		}

		public void EnableNoConstructionMarker(bool needEnable)
		{
			
		}

		/// <summary>
		/// Each mode sets every group explicitly. Inventory turns off everything but the
		/// quickslots, Construction adds the construction buttons, and Simple and Weapon set the
		/// same state. A value matching none of the four leaves the widgets unchanged but still
		/// updates both mode properties.
		/// </summary>
		public void SwitchHudMode(MainHudMode hudMode)
		{
			PreviousHudMode = HudMode;
			HudMode = hudMode;
			if (hudMode == MainHudMode.Simple)
			{
				LifeStatsView.Enable();
				ScreenCenter.Enable();
				ActionButtons.Enable();
				ConstructionButtons.Disable();
				ModeButtons.Enable();
				FishingWidget.Disable();
			    QuickSlotsPanel.gameObject.SetActive(true);
			}
			if (hudMode == MainHudMode.Inventory)
			{
				LifeStatsView.Disable();
				ScreenCenter.Disable();
				ActionButtons.Disable();
				ConstructionButtons.Disable();
				ModeButtons.Disable();
				FishingWidget.Disable();
			    QuickSlotsPanel.gameObject.SetActive(true);
            }
			if (hudMode == MainHudMode.Construction)
			{
				LifeStatsView.Enable();
				ScreenCenter.Enable();
				ActionButtons.Enable();
				ConstructionButtons.Enable();
				ModeButtons.Enable();
				FishingWidget.Disable();
                QuickSlotsPanel.gameObject.SetActive(true);
            }
		    if (hudMode == MainHudMode.Weapon)
		    {
		        LifeStatsView.Enable();
		        ScreenCenter.Enable();
		        ActionButtons.Enable();
		        ConstructionButtons.Disable();
		        ModeButtons.Enable();
		        FishingWidget.Disable();
                QuickSlotsPanel.gameObject.SetActive(true);
		    }
		}

		/// <summary>
		/// Keeps only one step of history, so calling this twice alternates between the last two
		/// modes.
		/// </summary>
		public void SwitchToPreviousHudMode()
		{
			SwitchHudMode(PreviousHudMode);
		}
	}
}
