/*
 * An event is started by either an ExecutionEventsController or a parent event, and records that
 * caller. On completion it notifies its completion listeners and then hands control back. A
 * controller caller gets NextStep, and a parent event gets its completed-children count raised.
 * ChildEventsInExecution polls that count each frame to start the next child. The in-action flag
 * gates completion, so listeners and caller are notified once per start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventBase : MonoBehaviour
{
  public bool b_goToNextEventAfterStart;
  /// <summary>
  /// Set by StartEvent and cleared by the first CallEndEventListeners; subclasses check it to
  /// ignore a second start while running.
  /// </summary>
  private bool b_eventInAction;
  private ExecutionEventsController eventsController_myCaller;
  private EventBase base_myCaller;
  private int i_childrenEventsCompleted;
  /// <summary>
  /// Set only by StopEvent and never cleared here; subclass coroutines read it to quit without
  /// completing.
  /// </summary>
  private bool b_stopEvent;
  public List<GameObjectListener> list_eventStartedListeners = new List<GameObjectListener>();
  public List<GameObjectListener> list_eventCompletionListeners = new List<GameObjectListener>();
  public List<EventBase> list_eventsChildren = new List<EventBase>();

  public virtual void StartEvent(ExecutionEventsController eventsController)
  {
    SetMyCaller(eventsController);
    SetEventInAction(true);
  }

  public virtual void StartEvent(EventBase eventBase)
  {
    SetMyCaller(eventBase);
    SetEventInAction(true);
  }

  public virtual void CompleteEvent()
  {
    CallEndEventListeners();
  }

  public void StopEvent()
  {
    b_stopEvent = true;
  }

  public bool GetStoppedEvent()
  {
    return b_stopEvent;
  }

  protected void CallStartEventListeners()
  {
    foreach (GameObjectListener listener in list_eventStartedListeners)
    {
      listener.CallMessage();
    }
  }

  protected void CallEndEventListeners()
  {
    if (GetEventInAction())
    {
      SetEventInAction(false);

      foreach (GameObjectListener listener in list_eventCompletionListeners)
      {
        listener.CallMessage();
      }

      // Callers are never cleared, so an event once started by each kind of caller reports to the
      // controller.
      if (GetMyCaller() != null)
      {
        GetMyCaller().NextStep();
      }
      else if (GetMyCallerEventBase() != null)
      {
        GetMyCallerEventBase().EventChildrenCompleted();
      }
    }
  }

  protected void SetEventInAction(bool inAction)
  {
    b_eventInAction = inAction;
  }

  protected void SetMyCaller(ExecutionEventsController eventsController)
  {
    eventsController_myCaller = eventsController;
  }

  protected void SetMyCaller(EventBase eventBase)
  {
    base_myCaller = eventBase;
  }

  public ExecutionEventsController GetMyCaller()
  {
    return eventsController_myCaller;
  }

  public EventBase GetMyCallerEventBase()
  {
    return base_myCaller;
  }

  public bool GetEventInAction()
  {
    return b_eventInAction;
  }

  public int GetChildrenEventsCompleted()
  {
    return i_childrenEventsCompleted;
  }

  public void EventChildrenCompleted()
  {
    i_childrenEventsCompleted++;
  }

  protected IEnumerator ChildEventsInExecution()
  {
    // Starts at -1 so the first pass, with zero completed, starts child 0; the count of a previous
    // run is cleared so a replayed step runs its children again.
    int lastCount = -1;
    i_childrenEventsCompleted = 0;

    // Children report through EventChildrenCompleted, so the loop ends only after every child has
    // called back; an empty list ends it at once.
    while (GetChildrenEventsCompleted() < list_eventsChildren.Count)
    {
      if (lastCount < GetChildrenEventsCompleted())
      {
        lastCount++;
        if (lastCount < list_eventsChildren.Count)
        {
          list_eventsChildren[lastCount].StartEvent(this);
        }
      }

      yield return null;
    }

    CallEndEventListeners();
  }
}
