/*
 * Runs a list of events one after another. Each start path resets the step to -1 and calls
 * NextStep, which starts the next event and relies on that event calling NextStep back when it
 * completes. Null entries and events already running are skipped, and after the last step the
 * completion listeners are called.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExecutionEventsController : EnvironmentEventTrigger
{
  public List<EventBase> list_events = new List<EventBase>();
  public int i_currentEventStep;
  /// <summary>
  /// Set on the first NextStep and never cleared, so the three start paths work only once per
  /// object.
  /// </summary>
  private bool b_eventsProcessorInAction;
  public bool b_start = false;
  public List<GameObjectListener> list_completeListeners = new List<GameObjectListener>();

  protected override void InCameraFrustom()
  {
    if (!b_eventsProcessorInAction)
    {
      i_currentEventStep = -1;
      NextStep();
    }
  }

  protected override void InRange()
  {
    if (!b_eventsProcessorInAction)
    {
      i_currentEventStep = -1;
      NextStep();
    }
  }

  public void StartEvents()
  {
    if (!b_eventsProcessorInAction)
    {
      i_currentEventStep = -1;
      NextStep();
    }
  }

  public void NextStep()
  {
    b_eventsProcessorInAction = true;
    i_currentEventStep++;

    if (i_currentEventStep < list_events.Count)
    {
      if (list_events[i_currentEventStep] != null)
      {
        if (!list_events[i_currentEventStep].GetEventInAction())
        {
          list_events[i_currentEventStep].StartEvent(this);
        }
        else
        {
          NextStep();
        }
      }
      else
      {
        NextStep();
      }
    }
    else
    {
      CompleteExecution();
    }
  }

  public void CompleteExecution()
  {
    foreach (GameObjectListener listener in list_completeListeners)
    {
      listener.CallMessage();
    }
  }
}
