/*
 * Event that calls its start listeners at once, then waits two successive delays before
 * completing. Both delays use GlobalUtils.GetFrameTime() and hold while the stage is paused or a
 * special action runs. Completion runs the child events when any exist and otherwise calls the end
 * listeners. Unlike the other events shown, it does not check b_goToNextEventAfterStart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;

public class DispatcherListenersEvent : EventBase
{
    public float f_delayTimeToStartEvent = 0;
    public float f_delayTimeToCompleteEvent = 0;

    public override void StartEvent(ExecutionEventsController eventsController)
    {
        if (!GetEventInAction())
        {
            base.StartEvent(eventsController);

            CallStartEventListeners();

            StartCoroutine(Delays());
        }
    }

    public override void StartEvent(EventBase eventBase)
    {
        if (!GetEventInAction())
        {
            base.StartEvent(eventBase);

            CallStartEventListeners();

            StartCoroutine(Delays());
        }
    }

    IEnumerator Delays()
    {
        // A delay of zero or less skips its loop. For example, delays of 1 and 0.5 complete the
        // event after about 1.5 s of unpaused time.
        var currentTime = f_delayTimeToStartEvent;
        while (currentTime > 0)
        {
            if (StageController.Instance() != null) //check pause
            {
                while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
                {
                    yield return null;
                }
            }

            currentTime -= GlobalUtils.GetFrameTime();
            yield return null;
        }

        // The second delay begins only after the first has run out.
        currentTime = f_delayTimeToCompleteEvent;
        while (currentTime > 0)
        {
            if (StageController.Instance() != null)
            {
                while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
                {
                    yield return null;
                }
            }

            currentTime -= GlobalUtils.GetFrameTime();
            yield return null;
        }

        CompleteEvent();

        yield return null;
    }

    public override void CompleteEvent()
    {
        //check if the event have childrens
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
