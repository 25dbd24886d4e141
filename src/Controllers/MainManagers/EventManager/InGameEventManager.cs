/*
 * Owns the list of in-game events, ticks each one every frame through ManualUpdate, and starts or
 * stops them on request. Init must run before StartEvent or StopAllEvents.
 */
using System.Collections.Generic;
using Controllers.Characters.Behaviours;
using Controllers.MainManagers.EventManager.Events;
using Controllers.World.Base;
using UnityEngine;

namespace Controllers.MainManagers.EventManager
{
  public class InGameEventManager : MonoBehaviour, IInitializable
  {
    public List<InGameEventBase> Events;

    void Update()
    {
      if (Events == null)
      {
        return;
      }
      for (int i = 0; i < Events.Count; i++)
      {
        Events[i].ManualUpdate();
      }
    }

    public void Init(GameManager gameManager)
    {
      Events = new List<InGameEventBase>();
      // One drone event: a 3 minute start delay, then 1 minute active in every 10 minutes.
      Events.Add(new DroneFlyingInGameEvent(FindObjectOfType<HelicopterAi>(), System.TimeSpan.FromMinutes(3), System.TimeSpan.FromMinutes(1), System.TimeSpan.FromMinutes(10)));
    }

    public void StartEvent(InGameEvents inGameEvent)
    {
      for (int i = 0; i < Events.Count; i++)
      {
        var ev = Events[i];
        // Only disabled events start, so repeated calls do not reset one that is already running.
        if (ev.EventType == inGameEvent && ev.EventState == EventState.Disabled)
        {
          ev.StartEvent();
        }
      }
    }

    public void StopAllEvents()
    {
      for (int i = 0; i < Events.Count; i++)
      {
        Events[i].StopEvent();
      }
    }
  }
}
