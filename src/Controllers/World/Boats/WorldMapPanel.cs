/*
 * A map view for travelling between three islands. Init attaches click handlers to the island and
 * close buttons, sets the localized labels and places the player marker over the island that
 * matches the current scene; every Show places the marker again. Clicking an island saves the game
 * first. Then, if travel is allowed and that island is not the current scene, it shows the loading
 * screen, clears the menu panels and asks the save/load manager to travel there. If travel is
 * refused, a warning dialog opens and the map hides.
 */
using Controllers.MainManagers;
using Models.Items;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UI;
using UI.MainMenuControllers;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Controllers.World.Boats
{
    public class WorldMapPanel : UIView
    {
        public GameObject CloseWindowButton;
        public GameObject PlayerPositionMarker;

        public GameObject MainIsland;
        public UILabel MainIslandLabel;

        public GameObject HarborIsland;
        public UILabel HarborIslandLabel;

        public GameObject LootIsland;
        public UILabel LootIslandLabel;

        private System.Collections.Generic.Dictionary<ItemBase, int> _travelPrice;
        private System.Collections.Generic.Dictionary<ItemBase, int> _travelPriceAlt;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Hideable = true;
            UIEventListener.Get(MainIsland).onClick += OnIslandClicked;
            UIEventListener.Get(HarborIsland).onClick += OnIslandClicked;
            UIEventListener.Get(LootIsland).onClick += OnIslandClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
            RefreshPosition();
            MainIslandLabel.text = Localization.Get("isl-MainIsland");
            HarborIslandLabel.text = Localization.Get("isl-HarborIsland");
            LootIslandLabel.text = Localization.Get("isl-LootIsland");
        }

        public override bool Show()
        {
            RefreshPosition();
            return base.Show();
        }

        private void RefreshPosition()
        {
            // A scene name that matches no case leaves the marker where it was.
            switch (GameManager.LevelManager.CurrentScene)
            {
                case "MainIsland":
                    PlayerPositionMarker.transform.localPosition = MainIsland.transform
                        .localPosition;
                    break;
                case "HarborIsland":
                    PlayerPositionMarker.transform.localPosition = HarborIsland.transform
                        .localPosition;
                    break;
                case "LootIsland":
                    PlayerPositionMarker.transform.localPosition = LootIsland.transform
                        .localPosition;
                    break;
            }
        }

        private void OnIslandClicked(GameObject go)
        {
            // The save runs on every island click, before the travel check, even when the clicked
            // island is the current one.
            GameManager.DataManager.SaveLoadManager.SaveGame(false);
            if (CanTravel())
            {
                string currentScene = GetCurrentScene();
                // The clicked object is compared by identity with the three island buttons.
                // Clicking the island the player is already on does nothing beyond the save and
                // leaves the panel open.
                if (go == MainIsland)
                {
                    if (currentScene != "MainIsland")
                    {
                        LoadIsland("MainIsland");
                        Hide();
                    }
                }
                else if (go == HarborIsland)
                {
                    if (currentScene != "HarborIsland")
                    {
                        LoadIsland("HarborIsland");
                        Hide();
                    }
                }
                else if (go == LootIsland)
                {
                    if (currentScene != "LootIsland")
                    {
                        LoadIsland("LootIsland");
                        Hide();
                    }
                }
            }
            else
            {
                // All three placeholders in the localized template are filled with the value 2.
                string localizedText = string.Format(Localization.Get("ui-you_need_to_have_to_travel"), 2, 2, 2);
                (UiMenuPanel.ShowPanel("WarningDialogPanel") as UiWarningDialogPanel).Init(new System.Collections.Generic.Dictionary<string, object>
                {
                    { "localizedText", localizedText }
                });
                Hide();
            }
        }

        private string GetCurrentScene()
        {
            return GameManager.LevelManager.CurrentScene;
        }

        private void LoadIsland(string islandName)
        {
            var saveLoadManager = GameManager.DataManager.SaveLoadManager;
            // The loader screen goes up and every menu panel is cleared before the scene change is
            // requested.
            GameManager.DisplayManager.LoaderScreen.Show();
            UiMenuPanel.ClearAllPanels();
            saveLoadManager.TravelToScene(islandName);
        }

        /// <summary>
        /// Returns true in every case here, so a click on another island always leads to travel.
        /// </summary>
        public bool CanTravel()
        {
            return true;
        }

        private void PayTravelPrice(System.Collections.Generic.Dictionary<ItemBase, int> price)
        {

        }

        /// <summary>
        /// Closing only hides the view; the click handlers stay attached for the next Show.
        /// </summary>
        private void OnCloseClicked(GameObject go)
        {
            Hide();
        }
    }
}
