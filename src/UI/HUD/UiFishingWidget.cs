/*
 * Shows a fishing indicator whose marker slides along a bar and shifts colour with distance from
 * centre, and hides itself whenever the player goes underwater.
 */
using Models;
using UnityEngine;
using NGUI.Scripts.UI;

namespace UI.HUD
{
    public class UiFishingWidget : UiBaseWidget
    {
        public UILabel DescrLabel;
        public UISprite PosSprite;
        public Color AcceptColor;
        public Color WrongColor;
        private Transform _spriteTransform;
        private PlayerViewController _playerViewController;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _playerViewController = GameManager.LevelManager.Player;
            Disable();
            _spriteTransform = PosSprite.gameObject.transform;
        }

        /// <summary>
        /// Clamps the position to [-1, 1], moves the marker up to 140 units left or right, and
        /// blends from the accept colour at the centre to the wrong colour at either end. Example:
        /// 0.5 gives x = 70 and a colour halfway between.
        /// </summary>
        public void SetSpritePos(float pos)
        {
            if (pos < -1)
            {
                pos = -1;
            }
            if (pos > 1)
            {
                pos = 1;
            }
            _spriteTransform.localPosition = new Vector3(pos* 140f, 0, 0);
            PosSprite.color = Color.Lerp(AcceptColor, WrongColor, Mathf.Abs(pos));
        }

        private void Update()
        {
            // Checking activeSelf first keeps Disable from being called every frame once hidden.
            if (_playerViewController.IsUnderWater && Root.activeSelf)
            {
                Disable();
            }

        }
    }
}
