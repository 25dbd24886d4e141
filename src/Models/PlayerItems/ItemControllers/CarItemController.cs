/*
 * Item controller for the car: it keeps no selected item after initialization, and it switches the
 * main HUD to car mode each time it is enabled, after the base enable step.
 */
using Controllers;
using Controllers.PlayerActions;
using Controllers.World.Base;
using Models.Items;
using Models.MapConstructions;
using Models.PlayerItems.HandsControllers;
using Models.PlayerItems.ItemControllers;
using UI.HUD;
using UnityEngine;

namespace Models.PlayerItems.ItemControllers
{
    public class CarItemController : BaseItemController
    {
        protected override void OnControllerInitialize()
        {
            base.OnControllerInitialize();
            SelectedItem = null;
        }

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            GameManager.LevelManager.Player.Interface.MainHud.SwitchHudMode(MainHudMode.Car);
        }
    }
}
