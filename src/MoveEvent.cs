/*
 * Moves an object either along path points at a fixed step per frame, or in a straight line to a
 * set position over a set time, with a delay before and after. The delays wait while the game is
 * paused or a special is in action. A stop ends them early without completing. At the end the
 * object is shown or hidden by b_disableObjectAtEndOfPath, and the event completes unless it
 * already did at start. Path mode wins when both modes are set.
 */
using UnityEngine;
using System.Collections;

public class MoveEvent : EventBase
{
        public GameObject go_objectToMove;

        [Header("Path Move")]
        public bool b_moveWithPath = false;
        public GameObject[] array_path;
        public float f_speed;

        [Header("Time Move")]
        public bool b_moveWithPosition = false;
        public Vector3 v3_endPosition;
        /// <summary>
        /// Duration of the straight-line move; zero or less puts the object at the end in one
        /// frame.
        /// </summary>
        public float f_timeToCompletoDesloc;

        [Header("Generic Config")]
        public float f_delayTimeToStartEvent;
        public float f_delayTimeToCompleteEvent;
        public bool b_disableObjectAtEndOfPath = false;
        /// <summary>
        /// A locked axis keeps its start value by overwriting v3_endPosition itself, so the change
        /// stays for later runs.
        /// </summary>
        public bool b_lockedX = false;
        public bool b_lockedY = false;
        public bool b_lockedZ = false;

  public override void StartEvent(ExecutionEventsController eventsController)
  {
    if (!GetEventInAction())
    {
      base.StartEvent(eventsController);
      CallStartEventListeners();

      // With neither mode set no coroutine runs, and completion comes only from
      // b_goToNextEventAfterStart.
      if (b_moveWithPath)
      {
        StartCoroutine(MovePath());
      }
      else if (b_moveWithPosition)
      {
        StartCoroutine(MoveTime());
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

      if (b_moveWithPath)
      {
        StartCoroutine(MovePath());
      }
      else if (b_moveWithPosition)
      {
        StartCoroutine(MoveTime());
      }

      if (b_goToNextEventAfterStart)
      {
        CompleteEvent();
      }
    }
  }

  private IEnumerator MovePath()
  {
    // Activated before the start delay, so the object is visible while waiting.
    go_objectToMove.SetActive(true);

    float currentTime = f_delayTimeToStartEvent;
    // The delay counts down by GlobalUtils.GetFrameTime only on frames that are not paused.
    while (currentTime > 0)
    {

      if (StageController.Instance() != null)
      {
        while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
        {
          yield return null;
        }
      }

      if (GetStoppedEvent())
      {
        yield break;
      }

      currentTime -= GlobalUtils.GetFrameTime();
      yield return null;
    }

    int index = 0;

    // An empty path skips movement and goes straight to the end delay.
    if(array_path.Length != 0)
    {
      while (index < array_path.Length)
      {
        if (GetStoppedEvent())
        {
          yield break;
        }

        if (StageController.Instance() != null)
        {
          while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
          {
            yield return null;
          }
        }

        // Each frame moves f_speed units toward the point, never past it. Example: with f_speed
        // 0.05 the object lands within 0.1 of the point, which advances the index; a faster one
        // stops on the point and advances the next frame.
        Vector3 diff = (array_path[index].transform.position - go_objectToMove.transform.position);
        Vector3 desiredVelocity = diff.normalized * Mathf.Min(f_speed, diff.magnitude);
        desiredVelocity = desiredVelocity + go_objectToMove.transform.position;

        go_objectToMove.transform.position = new Vector3(desiredVelocity.x, desiredVelocity.y, desiredVelocity.z);

        if (diff.magnitude <= 0.1f)
        {
          index++;
        }

        yield return null;
      }
    }

    currentTime = f_delayTimeToCompleteEvent;

    while (currentTime > 0)
    {

      if (GetStoppedEvent())
      {
        yield break;
      }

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

        // With b_disableObjectAtEndOfPath false the object stays active.
        go_objectToMove.SetActive(!b_disableObjectAtEndOfPath);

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

  private IEnumerator MoveTime()
  {
    go_objectToMove.SetActive(true);

    float currentTime = f_delayTimeToStartEvent;
    while (currentTime > 0)
    {
      if (GetStoppedEvent())
      {
        yield break;
      }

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

    // The start is read after the delay, so any movement during the delay is kept.
    Vector3 startPosition = go_objectToMove.transform.position;

    if (b_lockedX)
    {
      v3_endPosition.x = startPosition.x;
    }
    if (b_lockedY)
    {
      v3_endPosition.y = startPosition.y;
    }
    if (b_lockedZ)
    {
      v3_endPosition.z = startPosition.z;
    }

    // Example: start (0,0,0), end (4,2,0), time 2; after 1 second the factor is 0.5 and the object
    // sits at (2,1,0).
    Vector3 originalDistance = v3_endPosition - startPosition;
    Vector3 newPosition = new Vector3();

    currentTime = 0.0f;

    // Unity compares Vector3 approximately, so the factor clamped to 1 lands on the end and ends
    // the loop.
    do
    {
      if (GetStoppedEvent())
      {
        yield break;
      }

      if (f_timeToCompletoDesloc <= 0.0f)
      {
        go_objectToMove.transform.position = v3_endPosition;
        newPosition = v3_endPosition;
      }
      else
      {
        newPosition = new Vector3();
        // Unlike the delays, this loop advances by Time.deltaTime and does not wait while paused.
        currentTime += Time.deltaTime;
        float factor = currentTime / f_timeToCompletoDesloc;
        factor = Mathf.Clamp(factor, 0f, 1f);
        newPosition = startPosition + factor * originalDistance;
        go_objectToMove.transform.position = newPosition;
      }

          yield return null;
    } while (v3_endPosition != newPosition);

    currentTime = f_delayTimeToCompleteEvent;

    while (currentTime > 0)
    {
      if (GetStoppedEvent())
      {
        yield break;
      }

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

        go_objectToMove.SetActive(!b_disableObjectAtEndOfPath);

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

  /// <summary>
  /// Child events run in order before the caller is told; without children the caller is told at
  /// once.
  /// </summary>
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

  /// <summary>
  /// Draws the move target, or each path point, in the editor.
  /// </summary>
  void OnDrawGizmos()
  {
    float size = 0.1f;
    if (b_moveWithPosition)
    {
      Gizmos.color = Color.yellow;
      if (go_objectToMove != null)
        Gizmos.DrawSphere(go_objectToMove.transform.position, size);
      Gizmos.color = Color.red;
      Gizmos.DrawSphere(v3_endPosition, size);
    }
    else if (b_moveWithPath)
    {
      foreach (GameObject go in array_path)
      {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(go.transform.position, size);
      }
    }
  }
}
