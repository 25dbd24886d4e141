/*
 * Runs a timed, repeating event as a state machine that ManualUpdate advances once per frame.
 * StartEvent moves it from Disabled to Starting. After the start delay, the start action fires and
 * the event enters InProgress. There, the event timer ends the active phase (stop action, then
 * Wait), and the repeat timer, counted from entering InProgress, fires the start action again.
 * Subclasses supply StartEventAction, StopEventAction and EventType, and may override the elapsed
 * handlers.
 */
using System;

namespace Controllers.MainManagers.EventManager
{
  public class InGameEventBase
  {
    protected System.TimeSpan StartDurationTime;
    protected System.TimeSpan EventDurationTime;
    protected System.TimeSpan RepeatDurationTime;
    protected float StartTimer;
    protected float RepeatTimer;
    protected float EventTimer;

    protected float StartTime;
    protected float RepeatTime;
    protected float EventTime;

    protected System.Action StartEventAction;
    protected System.Action StopEventAction;

    /// <summary>
    /// Equal event and repeat durations are allowed. The durations are converted to float seconds
    /// here, so later changes to the TimeSpan fields only apply if InitTimers runs again.
    /// </summary>
    public InGameEventBase(System.TimeSpan startTime, System.TimeSpan eventDuration, System.TimeSpan repeatDuration)
    {
      if (eventDuration > repeatDuration)
      {
        throw new System.ArgumentException("eventEventDuration must be less than repeatDuration");
      }
      EventState = EventState.Disabled;

      StartDurationTime = startTime;
      EventDurationTime = eventDuration;
      RepeatDurationTime = repeatDuration;
      InitTimers();
    }

    public InGameEvents EventType { get; protected set; }

    public EventState EventState { get; protected set; }

    public virtual void StartEvent()
    {
      EventState = EventState.Starting;
    }

    public virtual void ManualUpdate()
    {
      var deltaTime = UnityEngine.Time.deltaTime;
      switch (EventState)
      {
        case EventState.Starting:
          StartTimer += deltaTime;
          if (StartTimer >= StartTime)
          {
            StartEventAction();
            StartTimer = 0.0f;
            EventState = EventState.InProgress;
          }
          break;

        // Both timers advance together. If the event and repeat times are equal, both elapse on
        // the same frame: the stop action runs, then the start action at once restarts the event.
        case EventState.InProgress:
          RepeatTimer += deltaTime;
          EventTimer += deltaTime;
          if (EventTimer >= EventTime)
          {
            EventTimerOnElapsed();
          }
          if (RepeatTimer >= RepeatTime)
          {
            RepeatTimerOnElapsed();
          }
          break;

        // Wait only advances the repeat timer. For example, with a 60 s event and a 600 s repeat,
        // the event stays idle here for 540 s before restarting.
        case EventState.Wait:
          RepeatTimer += deltaTime;
          if (RepeatTimer >= RepeatTime)
          {
            RepeatTimerOnElapsed();
          }
          break;

        // Zeroing the timers every frame means a later StartEvent always begins from a full start
        // delay.
        case EventState.Disabled:
          StartTimer = 0.0f;
          EventTimer = 0.0f;
          RepeatTimer = 0.0f;
          return;

        default:
          throw new System.ArgumentOutOfRangeException();
      }
    }


    public virtual void StopEvent()
    {
      EventState = EventState.Disabled;
    }

    protected virtual void RepeatTimerOnElapsed()
    {
      RepeatTimer = 0.0f;
      EventState = EventState.InProgress;
      StartEventAction();
    }

    protected virtual void EventTimerOnElapsed()
    {
      StopEventAction();
      EventState = EventState.Wait;
      EventTimer = 0.0f;
    }

    protected virtual void InitTimers()
    {
      StartTimer = 0;
      StartTime = (float) StartDurationTime.TotalSeconds;
      EventTimer = 0;
      EventTime = (float) EventDurationTime.TotalSeconds;
      RepeatTimer = 0;
      RepeatTime = (float) RepeatDurationTime.TotalSeconds;
    }
  }
}
