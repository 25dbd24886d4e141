/*
 * An interactive boat that opens the world map when used. Start finds the GameManager, asks the
 * display manager for the "WorldMapPanel" view, initializes it and hides it at once, so Use only
 * has to show it. The optional Outline is switched on and off as the boat's highlight.
 */
using Controllers.World.Base;
using Models;
using Models.Interactive;
using UI;
using UI.InventoryControllers;
using UI.MainMenuControllers;
using UnityEngine;

namespace Controllers.World.Boats
{
    public class BoatController : MonoBehaviour, IBaseInteractive
    {
        #region Base Interactive

        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        #endregion

        private GameManager _gameManager;
        private GameObject _worldMapPrefab;
        private UIView _worldMapPanel;
        private Outline _outline;

        private void Start()
        {
            _gameManager = FindObjectOfType<GameManager>();
            // The panel exists only after Start has run; until then _worldMapPanel is null and Use
            // depends on it.
            _worldMapPanel = _gameManager.DisplayManager.ShowView("WorldMapPanel", null);
            _worldMapPanel.Init(_gameManager);
            _worldMapPanel.Hide();
            _outline = GetComponent<Outline>();
            if (_outline == null) Debug.Log("killer--BoatController:No outline at " + gameObject.name);
        }

        #region Base Interactive

        public bool Use(PlayerViewController pvc = null)
        {
            if (!_worldMapPanel.IsShowing)
            {
                _worldMapPanel.Show();
            }
            return true;
        }

        /// <summary>
        /// Always false: the boat never reports itself as busy.
        /// </summary>
        public bool IsUsing()
        {
            return false;
        }

        public void EnableInteractiveView()
        {
            if (_outline != null)
            {
                _outline.enabled = true;
            }
        }

        public void DisableInteractiveView()
        {
            if (_outline != null)
            {
                _outline.enabled = false;
            }
        }

        #endregion
    }
}
