/*
 * Passes water state from the player's head to the player. UnderWater switches the underwater
 * effect, the movement underwater flag and the player's underwater mode together, while
 * InWaterMode sets only the movement flag.
 */
using Controllers.MainManagers;
using GameAssets.Effects.Beautify.Scripts;
using Models;
using UnityEngine;

namespace Controllers.World
{
    public class PlayerHeadObject : MonoBehaviour
    {
        public PlayerViewController Player;
        public Beautify EnhanceImageEffect;
        public GameObject UnderWaterEffect;
        public GameObject DummyHeadObj;

        public void UnderWater(bool under)
        {
            UnderWaterEffect.SetActive(under);
            Player.MoveController.UnderWaterMode = under;
            Player.SetUnderwaterMode(under);
        }

        public void InWaterMode(bool inWater)
        {
            Player.MoveController.InWaterMode = inWater;
        }
    }
}
