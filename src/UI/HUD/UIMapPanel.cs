/*
 * Draws a live player marker on a map texture while the map panel is showing. Init caches the game
 * manager, hooks the close button, sizes the map scale from the first UI root's height and sets
 * the marker's first heading. Each frame, Update reads the player's transform, turns the marker to
 * match its heading, and places it by scaling world X/Z into map-local units.
 */
using Controllers;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.HUD
{
    public class UIMapPanel : UIView
    {
        public UITexture MapTexture;
        public GameObject PlayersPoint;
        public GameObject CloseButton;

        private Vector3 playerWorldPoint;
        private Vector2 playerOnMapPoint;

        /// <summary>
        /// World extent that maps onto half the texture size; a world coordinate equal to this
        /// lands at the edge offset.
        /// </summary>
        private const float _mapSize = 3826f;
        private GameManager _gameManager;

        private int _textureSizeXhalf;
        private int _textureSizeYhalf;

        public override void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            base.Init(gameManager);

            Hideable = false;

            UIEventListener.Get(CloseButton.gameObject).onPress += CloseButtonPressed;

            // Example: with a manual height of 720, the half-height is 360, the texture size is
            // 260, and each half-size is round(260 × 0.76) = 198.
            var halfScreenHeight = UIRoot.list[0].manualHeight / 2;
            var texturSize = halfScreenHeight - 100;

            _textureSizeXhalf = Mathf.RoundToInt(texturSize*0.76f);
            _textureSizeYhalf = Mathf.RoundToInt(texturSize*0.76f);

            playerWorldPoint = gameManager.LevelManager.Player.CachedTransform.position;

            // The world yaw is negated because UI rotation about Z runs counter-clockwise while
            // world yaw about Y runs clockwise seen from above.
            PlayersPoint.transform.localEulerAngles = new Vector3(0, 0,
                -gameManager.LevelManager.Player.CachedTransform.rotation.eulerAngles.y);
        }

        private void CloseButtonPressed(GameObject go, bool state)
        {
            Hide();
        }

        private void Update()
        {
            if (IsShowing)
            {
                PlayersPoint.transform.localEulerAngles = new Vector3(0, 0,
                    -_gameManager.LevelManager.Player.CachedTransform.rotation.eulerAngles.y);
                // Example: a player at x = 1913 with a half-size of 198 gives 1913 / 3826 × 198 =
                // 99 map units right of centre.
                playerOnMapPoint = new Vector2(_gameManager.LevelManager.Player.CachedTransform.position.x/_mapSize*_textureSizeXhalf,
                    _gameManager.LevelManager.Player.CachedTransform.position.z/_mapSize*_textureSizeYhalf);
                PlayersPoint.transform.localPosition = playerOnMapPoint;
            }
        }
    }
}
