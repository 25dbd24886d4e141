/*
 * Daily bonus menu panel: Init wires the exit button back to the main menu and creates one item
 * view under the grid for each daily bonus model held by the giveaway manager, initializing each
 * view with its model.
 */
using System.Collections.Generic;
using Controllers;
using Controllers.GiveawaySystem;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace UI.MainMenuControllers
{
    public class UiDailyBonusPanel : UiMenuPanel
    {
        [SerializeField]
        private GameObject _exitButton;

        [SerializeField]
        private GameObject _itemViewPrefab;

        [SerializeField]
        private UIGrid _itemsGrid;

        public override void Init(Dictionary<string, object> param = null)
        {
            base.Init(param);

            // Assigned with =, replacing any earlier exit handler.
            UIEventListener.Get(_exitButton).onClick = ExitClicked;

            List<DailyBonusModel> dailyBonusModels = GameManager.Instance.GiveawayManager.DailyBonusesModels;
            // Views are added on every Init without removing earlier ones.
            foreach (DailyBonusModel dailyBonusModel in dailyBonusModels)
            {
                // Created as children of the grid transform.
                GameObject itemView = Instantiate(_itemViewPrefab, Vector3.zero, Quaternion.identity, _itemsGrid.transform);
                DailyBonusItemView view = itemView.GetComponent<DailyBonusItemView>();
                view.Init(dailyBonusModel);
            }
        }

        private void ExitClicked(GameObject go)
        {
            ShowPanel("MainMenuPanel");
            Hide();
        }
    }
}
