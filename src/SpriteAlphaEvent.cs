/*
 * Fades one or both tk2d sprites from their current alpha to f_finalAlpha over f_time, then
 * completes. Alpha is worked on a 0–255 scale: the start alpha is scaled up, blended linearly, and
 * divided back down when applied. Either sprite may be missing; with neither, the event completes
 * without fading.
 */
using UnityEngine;
using System.Collections;

public class SpriteAlphaEvent : EventBase
{
  public tk2dSprite spr_sprite;
  public tk2dSlicedSprite sprSli_sprite;
  public float f_time;
  /// <summary>
  /// Target alpha on the 0–255 scale, not 0–1.
  /// </summary>
  public float f_finalAlpha;

  public override void StartEvent(ExecutionEventsController eventsController)
  {
    if (!GetEventInAction())
    {
      base.StartEvent(eventsController);

      CallStartEventListeners();
      // Either sprite alone is enough to run the fade.
      if (spr_sprite != null || sprSli_sprite != null)
      {
        StartCoroutine(Alpha());
      }
      else if (!b_goToNextEventAfterStart)
      {
        CompleteEvent();
      }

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
      if (spr_sprite != null || sprSli_sprite != null)
      {
        StartCoroutine(Alpha());
      }
      else if (!b_goToNextEventAfterStart)
      {
        CompleteEvent();
      }

      if (b_goToNextEventAfterStart)
      {
        CompleteEvent();
      }
    }
  }

  private IEnumerator Alpha()
  {
    float startSpriteAlpha = 0;
    float startSlicedSpriteAlpha = 0;
    if (spr_sprite != null)
    {
      // Activated so that a hidden sprite can fade in.
      spr_sprite.gameObject.SetActive(true);
      startSpriteAlpha = spr_sprite.color.a * 255f;
    }

    if (sprSli_sprite != null)
    {
      sprSli_sprite.gameObject.SetActive(true);
      startSlicedSpriteAlpha = sprSli_sprite.color.a * 255f;
    }

    float currentTime = 0.0f;

    while (true)
    {
      // Example: f_time 2, start alpha 0.5 (127.5) and f_finalAlpha 255; at 1 second the blend is
      // 0.5 and the alpha is 191.25/255, which is 0.75.
      float currentPercentage = Mathf.Clamp(currentTime / f_time, 0, 1);
      float sprAlpha = startSpriteAlpha + currentPercentage * (f_finalAlpha - startSpriteAlpha);
      float sprSliAlpha = startSlicedSpriteAlpha + currentPercentage * (f_finalAlpha - startSlicedSpriteAlpha);
      if (spr_sprite != null)
      {
        spr_sprite.color = new Color(spr_sprite.color.r, spr_sprite.color.g, spr_sprite.color.b, sprAlpha / 255f);
      }
      if (sprSli_sprite != null)
      {
        sprSli_sprite.color = new Color(sprSli_sprite.color.r, sprSli_sprite.color.g, sprSli_sprite.color.b, sprSliAlpha / 255f);
      }

      // The final set writes f_finalAlpha exactly, so the end value does not depend on the last
      // blend.
      if (currentPercentage >= 1)
      {
        if (spr_sprite != null)
        {
          spr_sprite.color = new Color(spr_sprite.color.r, spr_sprite.color.g, spr_sprite.color.b, f_finalAlpha / 255f);
        }
        if (sprSli_sprite != null)
        {
          sprSli_sprite.color = new Color(sprSli_sprite.color.r, sprSli_sprite.color.g, sprSli_sprite.color.b, f_finalAlpha / 255f);
        }
        break;
      }

      // Time advances after the check, so the first frame shows the start alpha.
      currentTime += GlobalUtils.GetFrameTime();
      yield return null;
    }

    // A stop here takes effect after the fade finishes but before completion.
    if (GetStoppedEvent())
    {
      yield break;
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
