/*
 * Runs as a step. On start it swaps the player's input keys for eventKeys_keys and presses
 * direction keys each frame. Afterward it restores the player's keys and sets the orientation
 * again. The player's own keys get b_enabled from b_startEnablePlayerInput during the move and
 * from b_finishEnablePlayerInput afterward. Completion runs child events first if there are any,
 * else listeners and the caller.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the player to a target by injecting fake directional input until each axis reaches or
/// passes the target, or is blocked short of it, then snaps to it exactly.
/// </summary>
public class MovePlayerEvent : EventBase
{
  public PlayerController playerController_controller;
  public UserInputKeysForEvent eventKeys_keys;

  public float f_stopMargin;
  public GameObject go_targetPosition;
  public bool b_startEnablePlayerInput;
  public bool b_finishEnablePlayerInput;
  public bool b_startLockRight;
  public bool b_finishLockRight;
  public bool b_makeRun;

  public override void StartEvent(ExecutionEventsController eventsController)
  {
    if (!GetEventInAction())
    {
      base.StartEvent(eventsController);

      CallStartEventListeners();
      // The move needs a target, a controller and event keys.
      if (go_targetPosition != null && playerController_controller != null && eventKeys_keys != null)
      {
        StartCoroutine(Move());
      }
      else if (!b_goToNextEventAfterStart)
      {
        // Missing references complete immediately; with b_goToNextEventAfterStart set, the
        // completion below is the only one.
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
      if (go_targetPosition != null && playerController_controller != null && eventKeys_keys != null)
      {
        StartCoroutine(Move());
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

  private IEnumerator Move()
  {
    float currentDistX = Mathf.Abs(playerController_controller.transform.position.x - go_targetPosition.transform.position.x);
    float currentDistY = Mathf.Abs(playerController_controller.transform.position.y - go_targetPosition.transform.position.y);
    bool testX = true;
    bool testY = true;

    // The player's own keys are saved so they can be put back after the move.
    UserInputKeys keys = playerController_controller.playerIn_input.keys_userInputKeys;

    playerController_controller.playerIn_input.keys_userInputKeys = eventKeys_keys;

    if (keys != null)
    {
      keys.b_enabled = b_startEnablePlayerInput;
    }

    // One frame passes between swapping in the event keys and forcing the orientation.
    yield return null;

    playerController_controller.ForcePlayerOrientation(b_startLockRight);

    while (true)
    {
      if (StageController.Instance().GamePaused())
      {

      }

      float lastDistX = currentDistX;
      float lastDistY = currentDistY;
      currentDistX = Mathf.Abs(playerController_controller.transform.position.x - go_targetPosition.transform.position.x);
      currentDistY = Mathf.Abs(playerController_controller.transform.position.y - go_targetPosition.transform.position.y);
      // Keys are cleared each frame, so only this frame's directions are pressed and an axis no
      // longer tested gets no key.
      eventKeys_keys.ResetKeys();
      float currentX = playerController_controller.transform.position.x;
      float currentY = playerController_controller.transform.position.y;

      // An axis counts as done when the distance grows (overshoot), matches exactly, or stays the
      // same while the player moves on it (blocked). The position is snapped on that axis once,
      // then the axis stops being driven.
      if (currentDistX > lastDistX || currentX == go_targetPosition.transform.position.x || (currentDistX == lastDistX && playerController_controller.GetVelocity().x != 0))
      {
        if (testX)
        {
          // Example: target x 5. If x goes from 4.7 to 5.2, the distance drops from 0.3 to 0.2, so
          // left is pressed. Once it grows again, x is snapped to 5.
          playerController_controller.transform.position = new Vector3(go_targetPosition.transform.position.x, playerController_controller.transform.position.y, playerController_controller.transform.position.z);
          testX = false;
        }
      }
      if (currentDistY > lastDistY || currentY == go_targetPosition.transform.position.y || (currentDistY == lastDistY && playerController_controller.GetVelocity().y != 0))
      {
        if (testY)
        {
          playerController_controller.transform.position = new Vector3(playerController_controller.transform.position.x, go_targetPosition.transform.position.y, playerController_controller.transform.position.z);
          testY = false;
        }
      }

      // The whole target position is copied at the end, which also sets z.
      if (!testX && !testY)
      {
        playerController_controller.transform.position = go_targetPosition.transform.position;
        break;
      }


      // Nothing is pressed on an axis that sits exactly on the target.
      if (testX)
      {
        if (currentX < go_targetPosition.transform.position.x)
        {
          eventKeys_keys.ForceRight();
        }
        else if (currentX > go_targetPosition.transform.position.x)
        {
          eventKeys_keys.ForceLeft();
        }
      }

      if (testY)
      {
        if (currentY < go_targetPosition.transform.position.y)
        {
          eventKeys_keys.ForceUp();
        }
        else if (currentY > go_targetPosition.transform.position.y)
        {
          eventKeys_keys.ForceDown();
        }
      }

      yield return null;
    }

    // Input stays with eventKeys_keys until both axes are done; only then do the saved keys go
    // back.
    if (keys != null)
    {
      keys.b_enabled = b_finishEnablePlayerInput;
    }

    playerController_controller.playerIn_input.keys_userInputKeys = keys;

    yield return null;

    playerController_controller.ForcePlayerOrientation(b_finishLockRight);

    // Stop is checked only after the keys are restored, so a stopped move still gives input back.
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

  void OnDrawGizmos()
  {
    if (go_targetPosition != null)
    {
      Gizmos.color = Color.cyan;
      Gizmos.DrawSphere(go_targetPosition.transform.position, 0.08f);
    }
  }
}
