/*
 * Dialog event that shows a box, writes a message into a tk2d text mesh, waits for a player to
 * press punch or start, and then completes. FillDialog does the writing. With b_fillWithTime it
 * adds one character per step with a sound and plays the talk animation, then switches to the idle
 * animation. JumpDialog runs alongside when skipping is allowed and sets the shared
 * b_dialogComplete flag on a press. That ends the typing loop early, and FillDialog then shows the
 * whole text. FillDialog stops JumpDialog when it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Games.GA;

public class DialogEvent : EventBase
{
    public GameObject go_dialogContent;
    public tk2dSpriteAnimator sprAnim_animDialog;
    public string str_talkAnimation;
    public string str_idleAnimation;

    public tk2dTextMesh txt_dialog = null;
    public AudioClipPlus audioClipP_characterSound = null;
    public string str_initialString = string.Empty;
    public string str_message = string.Empty;
    public bool b_useInputToJump = true;
    public bool b_fillWithTime = false;
    public float f_timeToAddCharacter = 0;

    /// <summary>
    /// Enables the JumpDialog coroutine, which lets a press cut the typing short.
    /// </summary>
    public bool b_authorizeJumpDialog = false;
    public bool b_hideBoxInEnd = false;
    private bool b_dialogJumped = false;
    private bool b_dialogComplete = false;

    public override void StartEvent(ExecutionEventsController eventsController)
    {
        if (!GetEventInAction())
        {
            if (go_dialogContent != null)
            {
                go_dialogContent.SetActive(true);
            }

            base.StartEvent(eventsController);

            //init
            txt_dialog.text = string.Empty;
            // Cleared on each start so a repeated dialog types its text again.
            b_dialogComplete = false;
            //check if need jump

            //start
            if (b_authorizeJumpDialog)
            {
                // Started by name because FillDialog stops it by the same name when the dialog
                // ends.
                StartCoroutine("JumpDialog");
            }

            StartCoroutine(FillDialog());

            //if this event is made to not wait his completion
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
            if (go_dialogContent != null)
            {
                go_dialogContent.SetActive(true);
            }

            base.StartEvent(eventBase);

            //init
            txt_dialog.text = string.Empty;
            b_dialogComplete = false;
            //check if need jump

            //start
            if (b_authorizeJumpDialog)
            {
                StartCoroutine("JumpDialog");
            }

            StartCoroutine(FillDialog());

            //if this event is made to not wait his completion
            if (b_goToNextEventAfterStart)
            {
                CompleteEvent();
            }
        }
    }

    IEnumerator JumpDialog()
    {
        // Input checks begin one frame after the start.
        yield return null;

        while (true)
        {
            // While the stage is paused or a special action is in progress, the loop holds and
            // ignores input.
            if (StageController.Instance() != null) //check pause
            {
                while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
                {
                    yield return null;
                }
            }

            if (GlobalInfo.Instance().GetPlayer1InputKeys() != null)
            {
                if (GlobalInfo.Instance().GetPlayer1InputKeys().PunchDown
                    || GlobalInfo.Instance().GetPlayer1InputKeys().StartDown)
                {
                    // Setting the flag makes FillDialog's typing loop exit at its next check.
                    b_dialogComplete = true;
                    break;
                }
            }

            if (GlobalInfo.Instance().GetPlayer2InputKeys() != null)
            {
                if (GlobalInfo.Instance().GetPlayer2InputKeys().PunchDown
                    || GlobalInfo.Instance().GetPlayer2InputKeys().StartDown)
                {
                    b_dialogComplete = true;
                    break;
                }
            }

            yield return null;
        }

        yield return null;
    }

    IEnumerator FillDialog()
    {
        yield return null;

        // The initial string is always shown before any of the message. Commit is called after
        // each change to the text.
        txt_dialog.text = str_initialString;
        txt_dialog.Commit();

        if (b_fillWithTime)
        {
            //change character
            string currentString = str_message;

            //animate
            if (sprAnim_animDialog != null)
            {
                if (PlayerAnimation.AuthorizePlayAnimation(sprAnim_animDialog, str_talkAnimation))
                {
                    sprAnim_animDialog.Play(str_talkAnimation);
                }
            }

            // Each step waits f_timeToAddCharacter, moves the first remaining character to the
            // text and plays the sound. For example, "Hi" at 0.05 takes two steps, about 0.1 s.
            while (!string.IsNullOrEmpty(currentString) && !b_dialogComplete)
            {
                yield return new WaitForSeconds(f_timeToAddCharacter);

                txt_dialog.text = txt_dialog.text + currentString[0];
                txt_dialog.Commit();
                currentString = currentString.Remove(0, 1);

                audioClipP_characterSound.PlaySoundSFX();
            }
        }

        // The full text is set here in every case, so a skipped or untimed dialog shows the whole
        // message at once.
        audioClipP_characterSound.PlaySoundSFX();
        txt_dialog.text = str_initialString + str_message;
        txt_dialog.Commit();

        // Leaves at least one frame between the full text appearing and the close-input check.
        yield return null;

        b_dialogComplete = true;

        //animate
        if (sprAnim_animDialog != null)
        {
            if (PlayerAnimation.AuthorizePlayAnimation(sprAnim_animDialog, str_idleAnimation))
            {
                sprAnim_animDialog.Play(str_idleAnimation);
            }
        }

        // With b_useInputToJump false, the box closes without waiting for input.
        while (b_useInputToJump)
        {
            if (StageController.Instance() != null) //check pause
            {
                while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
                {
                    yield return null;
                }
            }

            //authorize the player 1 jump the box
            if (GlobalInfo.Instance().GetPlayer1InputKeys() != null
                && (GlobalInfo.Instance().GetPlayer1InputKeys().PunchDown || GlobalInfo.Instance().GetPlayer1InputKeys().StartDown))
            {
                break;
            }

            //authorize the player 2 jump the box
            if (GlobalInfo.Instance().GetPlayer2InputKeys() != null
                && (GlobalInfo.Instance().GetPlayer2InputKeys().PunchDown || GlobalInfo.Instance().GetPlayer2InputKeys().StartDown))
            {
                break;
            }

            yield return null;
        }

        if (go_dialogContent != null)
        {
            // The box stays visible unless b_hideBoxInEnd is set.
            go_dialogContent.SetActive(!b_hideBoxInEnd);
        }

        if (!b_goToNextEventAfterStart)
        {
            CompleteEvent();
        }

        // Stops the skip watcher if no press arrived during typing.
        StopCoroutine("JumpDialog");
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
