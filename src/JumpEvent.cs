/*
 * Holds the sequence until either player presses punch or start, or, when b_jumpTime is set, until
 * f_time has run out, then completes. With b_goToNextEventAfterStart the event completes right
 * after starting and the wait runs on its own. Completion runs any child events in order first,
 * else notifies listeners and the caller.
 */
using UnityEngine;
using System.Collections;

public class JumpEvent : EventBase
{
  public bool b_jumpTime;
  public float f_time;

  public override void StartEvent(ExecutionEventsController eventsController)
  {
    if (!GetEventInAction())
    {
      base.StartEvent(eventsController);
      CallStartEventListeners();
      StartCoroutine(Jump());

      if (b_goToNextEventAfterStart)
      {
        CompleteEvent();
      }
    }
  }

  public override void StartEvent(EventBase eventBase)
  {
    if (!GetEventInAction())
    {
      base.StartEvent(eventBase);
      CallStartEventListeners();
      StartCoroutine(Jump());

      if (b_goToNextEventAfterStart)
      {
        CompleteEvent();
      }
    }
  }

  private IEnumerator Jump()
  {
    float currentTime = f_time;

    while (true)
    {
      // Example: with b_jumpTime off, f_time 2 never times out and only input ends the wait.
      currentTime -= GlobalUtils.GetFrameTime();

      if (b_jumpTime && currentTime < 0)
      {
        break;
      }

      // Each player's input is checked only when that player's keys exist.
      if (GlobalInfo.Instance().GetPlayer1InputKeys() != null && (GlobalInfo.Instance().GetPlayer1InputKeys().PunchDown || GlobalInfo.Instance().GetPlayer1InputKeys().StartDown))
      {
        break;
      }
      if (GlobalInfo.Instance().GetPlayer2InputKeys() != null && (GlobalInfo.Instance().GetPlayer2InputKeys().PunchDown || GlobalInfo.Instance().GetPlayer2InputKeys().StartDown))
      {
        break;
      }

      yield return null;
    }

    if (!b_goToNextEventAfterStart)
    {
      CompleteEvent();
    }

    yield return null;
  }

  public override void CompleteEvent()
  {
    if (list_eventsChildren.Count > 0)
    {
      StartCoroutine(ChildEventsInExecution());
    }
    else
    {
      CallEndEventListeners();
    }
  }
}
