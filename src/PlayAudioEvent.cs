/*
 * Plays a clip as a sound effect or as background music. It tries audioClipP_audioClip first, then
 * the clip held by audioClipPB_audioClip if that fails, and records which one played. With
 * b_completeEventAudioFinish it completes after waiting the played clip's length; otherwise it
 * completes at once. With neither mode set it completes immediately.
 */
using UnityEngine;
using System.Collections;

public class PlayAudioEvent : EventBase
{
  public AudioClipPlus audioClipP_audioClip;
  public AudioClipPlusBehaviour audioClipPB_audioClip;
  public bool b_playSfx;
  public bool b_playBgm;
  public bool b_completeEventAudioFinish;
  private bool b_normalClip;
  private bool b_behaviourClip;

  public override void StartEvent(ExecutionEventsController eventsController)
  {
    if (!GetEventInAction())
    {
      base.StartEvent(eventsController);
      StartEvent();
    }
  }

  public override void StartEvent(EventBase eventBase)
  {
    if (!GetEventInAction())
    {
      base.StartEvent(eventBase);
      StartEvent();
    }
  }

  public void StartEvent()
  {
    CallStartEventListeners();

    bool result = false;
    if (b_playSfx)
    {
      result = audioClipP_audioClip.PlaySoundSFX(null);
      b_normalClip = result;
      if (!result && audioClipPB_audioClip != null)
      {
        result = audioClipPB_audioClip.acp_audioClip.PlaySoundSFX(null);
        b_behaviourClip = result;
      }

      if (result)
      {
        // When a clip played and no wait is needed, the event completes here; the return skips the
        // later CompleteEvent.
        if (!b_goToNextEventAfterStart && !b_completeEventAudioFinish)
        {
          CompleteEvent();
          return;
        }
      }
    }
    else if (b_playBgm)
    {
      result = audioClipP_audioClip.PlaySoundBGM(null);
      b_normalClip = result;
      if (!result && audioClipPB_audioClip != null)
      {
        result = audioClipPB_audioClip.acp_audioClip.PlaySoundBGM(null);
        b_behaviourClip = result;
      }
      if (result)
      {
        if (!b_goToNextEventAfterStart && !b_completeEventAudioFinish)
        {
          CompleteEvent();
          return;
        }
      }
    }
    else
    {
      CompleteEvent();
      return;
    }

    // Reached when no clip played, when b_goToNextEventAfterStart is set, or when the wait for the
    // clip's end is wanted.
    if (b_completeEventAudioFinish)
    {
      StartCoroutine(EndMusic());
    }
    else
    {
      CompleteEvent();
    }
  }

  private IEnumerator EndMusic()
  {
    float time = 0;
    // If neither clip played, the wait stays at zero seconds.
    if (b_normalClip)
    {
      time = audioClipP_audioClip.audioC_audioClip.length;
    }
    else if (b_behaviourClip)
    {
      time = audioClipPB_audioClip.acp_audioClip.audioC_audioClip.length;
    }
    // WaitForSeconds follows scaled time, so the wait stretches when the time scale is lowered.
    yield return new WaitForSeconds(time);

    if (!b_goToNextEventAfterStart)
    {
      CompleteEvent();
    }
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
