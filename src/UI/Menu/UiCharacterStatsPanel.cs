/*
 * Character stats window that builds one UpgradableStatView per upgradable player stat when it is
 * initialized and refreshes all of them each time it is shown. Init must run before Show, because
 * the view list is created in InitStats. The stats grid is activated at the end of Init and again
 * whenever the stats category button is clicked.
 */
using System.Collections.Generic;
using Controllers;
using Models.PlayerStats;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.Internal;
using UnityEngine;
using UI.PlayerStats;

namespace UI.Menu
{
    public class UiCharacterStatsPanel : UIView
    {
        public GameObject StatsCategoryButton;
        public UIGrid StatsGridPlacer;
        public GameObject StatItemPrefab;
        public GameObject CloseWindowButton;
        private List<UpgradableStatView> _statViews;

        #region Overridden methods

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
            Hideable = true;
            CenterSideSingle = true;
            LeftSideSingle = true;
            RightSideSingle = true;
            InitStats();
            UIEventListener.Get(StatsCategoryButton).onClick += OnStatsClicked;
            // Called with null to open the stats grid at start, as if the category button had been
            // clicked.
            OnStatsClicked(null);
        }

        public override bool Show()
        {
            UpdateStats();
            return base.Show();
        }


        #endregion

        #region Methods

        private void InitStats()
        {
            _statViews = new List<UpgradableStatView>();
            Dictionary<string, PlayerStatUpgradable> stats = GameManager.LevelManager.Player.PlayerStatsManager.UpgradableStats;
            foreach (KeyValuePair<string, PlayerStatUpgradable> pair in stats)
            {
                var go = Instantiate(StatItemPrefab);
                go.transform.parent = StatsGridPlacer.transform;
                // Reparenting keeps world scale, so local scale is reset to one to match the grid.
                go.transform.localScale = Vector3.one;
                var statView = go.GetComponent<UpgradableStatView>();
                statView.Initialize(pair.Value);
                _statViews.Add(statView);
            }
            // Repositioned once after all items are added, so the grid lays them out together.
            StatsGridPlacer.Reposition();
        }

        private void UpdateStats()
        {
            foreach (var statView in _statViews)
            {
                statView.UpdateView();
            }
        }

        #endregion

        #region Events

        private void OnStatsClicked(GameObject go)
        {
            StatsGridPlacer.gameObject.SetActive(true);
        }

        private void OnCloseClicked(GameObject go)
        {
            Hide();
        }

        #endregion
    }
}
