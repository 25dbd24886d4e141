/*
 * Chooses which airplane light groups are lit and blinking for day or night, and ticks their blink
 * timers each frame. SetMode turns the day group on in both modes and the two night groups on only
 * at night. Update then drives only the groups used by the current mode. Any group may be left
 * unassigned, because every use is null-checked.
 */
using UnityEngine;

namespace Controllers.World.Airplanes
{
    public class AirplaneLightsController : MonoBehaviour 
    {
        public AirplaneLightGroupController DayLights;

        public AirplaneLightGroupController NightLights;

        public AirplaneLightGroupController NightLights2;

        private bool _nightMode;

        public void SetMode(bool night)
        {
            _nightMode = night;
            if (DayLights != null)
            {
                DayLights.ActivateGroup(true);
            }
            if (NightLights != null)
            {
                NightLights.ActivateGroup(_nightMode);
            }
            if (NightLights2 != null)
            {
                NightLights2.ActivateGroup(_nightMode);
            }
        }

        private void Update()
        {
            float deltaTime = Time.deltaTime;
            if (_nightMode)
            {
                if (DayLights != null)
                {
                    DayLights.UpdateGroup(deltaTime);
                }
                if (NightLights != null)
                {
                    NightLights.UpdateGroup(deltaTime);
                }
                if (NightLights2 != null)
                {
                    NightLights2.UpdateGroup(deltaTime);
                }
            }
            else
            {
                // In day mode the night groups are not ticked, so they stay off as SetMode left
                // them.
                if (DayLights != null)
                {
                    DayLights.UpdateGroup(deltaTime);
                }
            }
        }
    }
}
