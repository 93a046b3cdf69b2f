/*
 * Runs a scripted scene when the trigger fires by range or by camera view. StartEvent freezes
 * play: it sets up the mobile dialog controls, hides the HUD and queues one dialog event chosen by
 * SelectDialog from the current players. It then locks every player's input and the camera, blocks
 * pause, player start and time, and starts the events controller. AnimationTrigger plays hit and
 * glass sounds on named animation frames, and FinishEvent logs the end of the game and loads the
 * main menu.
 */
using UnityEngine;

public class SrRoberto : EnvironmentEventTrigger
{
	public ExecutionEventsController executionEvents_events ;
	public tk2dSpriteAnimator sprAnim_locadora ;
	public AudioClipPlus audioClipP_glass ;
	public AudioClipPlus audioClipP_hit ;

	public EventBase event_jurandir;
	public EventBase event_izzy;
	public EventBase event_jurandir_izzy;
	public EventBase event_jurandir_tetinha;
	public EventBase event_jurandir_allejo;
	public EventBase event_izzy_tetinha;
	public EventBase event_izzy_allejo;
	public EventBase event_tetinha;
	public EventBase event_tetinha_allejo;
	public EventBase event_allejo;

	/// <summary>
	/// SelectDialog sets these flags and nothing here clears them, so a second call still counts
	/// the characters seen in the first.
	/// </summary>
	private bool b_jurandir ;
	private bool b_izzy ;
	private bool b_tetinha ;
	private bool b_allejo ;

	private void SelectDialog()
	{
		foreach (PlayerController player in StageController.Instance().GetCurrentPlayerList())
		{
			switch (player.enum_type)
			{
				case PlayerController.PLAYER_TYPE.JURANDIR :
					b_jurandir = true ;
					break ;
				
				case PlayerController.PLAYER_TYPE.IZZY :
					b_izzy = true ;
					break ;
				
				case PlayerController.PLAYER_TYPE.TETINHA :
					b_tetinha = true ;
					break ;
					
				case PlayerController.PLAYER_TYPE.ALLEJO :
					b_allejo = true ;
					break ;
			}
		}

		EventBase newEvent = null;
		
		// Priority runs jurandir, izzy, tetinha, allejo: the highest one present picks the group
		// and the next one present picks the partner. With izzy, tetinha and allejo present the
		// result is event_izzy_tetinha, and with no known player nothing is queued.
		if (b_jurandir)
		{
			if (b_izzy)
			{
				newEvent = event_jurandir_izzy;
			}
			else if (b_tetinha)
			{
				newEvent = event_jurandir_tetinha;
			}
			else if (b_allejo)
			{
				newEvent = event_jurandir_allejo;
			}
			else
			{
				newEvent = event_jurandir;
			}
		}
		else if (b_izzy)
		{
			if (b_tetinha)
			{
				newEvent = event_izzy_tetinha;
			}
			else if (b_allejo)
			{
				newEvent = event_izzy_allejo;
			}
			else
			{
				newEvent = event_izzy;
			}
		}
		else if (b_tetinha)
		{
			if (b_allejo)
			{
				newEvent = event_tetinha_allejo;
			}
			else
			{
				newEvent = event_tetinha;
			}
		}
		else if (b_allejo)
		{
			newEvent = event_allejo;
		}
		if(newEvent != null)
		{
			// A null choice, from no players or an unassigned field, adds nothing, and the events
			// then run without this dialog.
			executionEvents_events.list_events.Add(newEvent);
		}
	}

	private void Start()
	{
		// Subscribed once at Start; AnimationTrigger then receives every event frame of this
		// animator and checks the two names independently.
		sprAnim_locadora.AnimationEventTriggered += AnimationTrigger ;
	}

	public void AnimationTrigger(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNum)
	{
		tk2dSpriteAnimationFrame frame = clip.GetFrame(frameNum) ;

		if (frame.eventInfo == "Batida_No_Vidro")
		{
			audioClipP_hit.PlaySoundSFX();
		}

		if (frame.eventInfo == "Vidro_Quebrando")
		{
			audioClipP_glass.PlaySoundSFX();
		}
	}

	protected override void InRange()
	{
		StartEvent();
	}

	protected override void InCameraFrustom()
	{
		StartEvent();
	}

	private void StartEvent()
	{
		if (StageController.Instance() != null)
		{
			if(GlobalInfo.Instance().GetPlayer1InputKeys() != null)
			{
				GlobalInfo.Instance().GetPlayer1InputKeys().joystick_mobile.HideJoystick(false);
				GlobalInfo.Instance().GetPlayer1InputKeys().joystick_mobile.EnableJumpDialogButton(true) ;
			}
			StageController.Instance().hudController_inGameHud.HideAllHUD() ;
			// Runs before StartEvents so the chosen dialog is already in the list when execution
			// begins.
			SelectDialog();
			foreach (PlayerController player in StageController.Instance().GetCurrentPlayerList())
			{
				player.DisableInputs(true);
				player.LockPlayerInCameraRange(false);
			}
			StageController.Instance().camControl_camera.DisablePlayerLocked(true) ;
			StageController.Instance().hudController_inGameHud.BlockPauseGame() ;
			StageController.Instance().BlockPlayerStart(true) ;
			StageController.Instance().BlockTime(true) ;
			executionEvents_events.StartEvents();
		}
	}

	public void FinishEvent()
	{
		GoogleAnalyticsHelper.LogEvent("Gameplay_" + GlobalInfo.Instance().GetGameDifficulty().ToString(), "Fim_Jogo", 1);
		GlobalInfo.Instance().ChangeSceneClearMobileStick();
		Application.LoadLevel("MainMenu");
	}

	public void PauseAll()
	{
		StageController.Instance().hudController_inGameHud.BrokenPause();
		StageController.Instance().PauseGame();
	}
}
