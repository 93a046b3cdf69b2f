/*
 * Event that fades a clip's volume linearly from its current value to f_finalVolume over f_time
 * seconds. Both StartEvent overloads run the same steps: base start, start listeners, then the
 * fade coroutine. The event completes after the fade, or at once when b_goToNextEventAfterStart is
 * set. CompleteEvent runs the child events when any exist and otherwise calls the end listeners.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Games.GA;


public class ChangeSoundVolumeEvent : EventBase
{
    public AudioClipPlusBehaviour audioClipPB_clip = null;
    public float f_time = 0;
    public float f_finalVolume = 0;

    public override void StartEvent(ExecutionEventsController eventsController)
    {
        // Skips the start while GetEventInAction reports true.
        if (!GetEventInAction())
        {
            base.StartEvent(eventsController);

            CallStartEventListeners();

            if (audioClipPB_clip != null)
            {
                StartCoroutine(Volume());
            }
            else if (!b_goToNextEventAfterStart)
            {
                // With no clip the event completes at once; with b_goToNextEventAfterStart set,
                // the completion below is the only one.
                CompleteEvent();
            }

            //if this event is made to not wait his completion
            if (b_goToNextEventAfterStart)
            {
                CompleteEvent();
            }
        }
    }

    /// <summary>
    /// Same sequence as the overload above, entered from another event instead of the controller.
    /// </summary>
    public override void StartEvent(EventBase eventBase)
    {
        if (!GetEventInAction())
        {
            base.StartEvent(eventBase);

            CallStartEventListeners();
            if (audioClipPB_clip != null)
            {
                StartCoroutine(Volume());
            }
            else if (!b_goToNextEventAfterStart)
            {
                CompleteEvent();
            }

            //if this event is made to not wait his completion
            if (b_goToNextEventAfterStart)
            {
                CompleteEvent();
            }
        }
    }

    //change clip volume over time
    IEnumerator Volume()
    {
        // The start volume is read when the coroutine begins, so the fade continues from whatever
        // level the clip has at that moment.
        var startVolume = 0f;
        if (audioClipPB_clip != null)
        {
            startVolume = audioClipPB_clip.acp_audioClip.f_volume;
        }

        float currentTime = 0;
        float currentPercentage = 0;
        float currentVolume = 0;

        while (true)
        {
            // If f_time is 0 or less, the target is set on the first frame.
            currentPercentage = f_time > 0 ? Mathf.Clamp((currentTime / f_time), 0, 1) : 1;
            // For example, with start 1, final 0.2 and f_time 2, the value at 0.5 s is 1 + 0.25 *
            // (0.2 - 1) = 0.8.
            currentVolume =  startVolume + (currentPercentage * (f_finalVolume - startVolume));

            if (audioClipPB_clip != null)
            {
                audioClipPB_clip.acp_audioClip.f_volume = currentVolume;
            }

            if (currentPercentage >= 1)
            {
                audioClipPB_clip.acp_audioClip.f_volume = f_finalVolume;
                break;
            }

            // Time advances by GlobalUtils.GetFrameTime() after each step.
            currentTime += GlobalUtils.GetFrameTime();

            yield return null;
        }

        // A stopped event leaves the volume at its target but does not complete.
        if (GetStoppedEvent())
        {
            yield break;
        }

        // When b_goToNextEventAfterStart is set, completion has already happened at start.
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
