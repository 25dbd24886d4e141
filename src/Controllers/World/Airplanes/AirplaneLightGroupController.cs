/*
 * Blinks a set of lights by toggling each one every SwitchTime seconds, driven by UpdateGroup
 * calls from its owner, and can also force them all on or off together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Controllers.World.Airplanes
{
    public class AirplaneLightGroupController : MonoBehaviour 
    {
        public List<GameObject> Lights;

        public float SwitchTime;

        private float _currentTime;

        public void UpdateGroup(float deltaTime)
        {
            // The timer starts at zero, so the first update toggles at once; with SwitchTime 0.5,
            // each light changes state every half second.
            _currentTime -= deltaTime;
            if (_currentTime <= 0f)
            {
                _currentTime = SwitchTime;
                foreach (GameObject light in Lights)
                {
                    light.SetActive(!light.activeSelf);
                }
            }
        }

        public void ActivateGroup(bool enable)
        {
            foreach (GameObject light in Lights)
            {
                light.SetActive(enable);
            }
        }
    }
}
