/*
 * Moves a tk2d camera to v3_finalPosition and zoom f_finalZoom over f_zoomInTime, holds for
 * f_zoomStay seconds, then returns it over f_zoomOutTime. The start position and zoom are read
 * when the coroutine begins, so the camera ends where it started. Without a camera the event
 * completes without zooming.
 */
using UnityEngine;
using System.Collections;

public class ZoomEvent : EventBase
{
  public tk2dCamera camera2d_camera;
  public float f_zoomInTime;
  public float f_zoomOutTime;
  public float f_zoomStay;
  public Vector3 v3_finalPosition;
  public float f_finalZoom;

  public override void StartEvent(ExecutionEventsController eventsController)
  {
    if (!GetEventInAction())
    {
      base.StartEvent(eventsController);

      CallStartEventListeners();

      if (camera2d_camera != null)
      {
        StartCoroutine(Zoom());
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

      if (camera2d_camera != null)
      {
        StartCoroutine(Zoom());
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

  private IEnumerator Zoom()
  {
    Vector3 startPosition = camera2d_camera.transform.position;
    float startZoom = camera2d_camera.ZoomFactor;
    float currentTime = 0.0f;

    while (true)
    {
      float currentPercentage = Mathf.Clamp(currentTime / (f_zoomInTime), 0, 1);
      Vector3 currentPosition = Vector3.Lerp(startPosition, v3_finalPosition, currentPercentage);
      // Example: start zoom 1 and final zoom 2 with half of f_zoomInTime gone gives zoom 1.5.
      float currentZoom = startZoom + (f_finalZoom - startZoom) * currentPercentage;
      camera2d_camera.transform.position = currentPosition;
      camera2d_camera.ZoomFactor = currentZoom;

      if (currentPercentage >= 1)
      {
        // The exact end values are written on the last frame.
        camera2d_camera.transform.position = v3_finalPosition;
        camera2d_camera.ZoomFactor = f_finalZoom;
        break;
      }

      currentTime += GlobalUtils.GetFrameTime();
      yield return null;
    }

    // The hold uses WaitForSeconds, which follows scaled time, while both blends count
    // GlobalUtils.GetFrameTime.
    yield return new WaitForSeconds(f_zoomStay);

    currentTime = 0.0f;

    while (true)
    {
      float currentPercentage = Mathf.Clamp(currentTime / (f_zoomOutTime), 0, 1);
      Vector3 currentPosition = Vector3.Lerp(v3_finalPosition, startPosition, currentPercentage);
      // Zoom runs back with 1 minus the percentage, so halfway out from zoom 2 to zoom 1 is 1.5
      // again.
      float currentZoom = startZoom + (f_finalZoom - startZoom) * (1.0f - currentPercentage);
      camera2d_camera.transform.position = currentPosition;
      camera2d_camera.ZoomFactor = currentZoom;

      if (currentPercentage >= 1)
      {
        camera2d_camera.transform.position = startPosition;
        camera2d_camera.ZoomFactor = startZoom;
        break;
      }

      currentTime += GlobalUtils.GetFrameTime();
      yield return null;
    }

    // Stop is checked only after both halves have run, so a stopped zoom still returns the camera.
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
