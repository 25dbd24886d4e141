/*
 * Ties a scheduled in-game event to a drone. The start, duration and repeat timings go to the base
 * event, and the start and stop actions make the helicopter AI start or stop flying and log the
 * change.
 */
using System;
using Controllers.Characters.Behaviours;
using UnityEngine;

namespace Controllers.MainManagers.EventManager.Events
{
    public class DroneFlyingInGameEvent : InGameEventBase
    {
        private HelicopterAi _droneAi;

        public DroneFlyingInGameEvent(HelicopterAi droneAi, TimeSpan startTime, TimeSpan eventDuration, TimeSpan repeatDuration) : base(startTime, eventDuration, repeatDuration) {
            _droneAi = droneAi;

            EventType = InGameEvents.DroneFlying;

            StartEventAction = DroneStartFlying;
            StopEventAction = DroneStopFlying;
        }

        private void DroneStartFlying() {
            _droneAi.StartFlying();

            Debug.Log("START FLYING");
        }

        private void DroneStopFlying() {
            _droneAi.StopFlying();

            Debug.Log("STOP FLYING");
        }
    }
}
