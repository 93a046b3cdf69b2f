/*
 * Runs a scripted escort scene. After a delay it appends the dialog matching the characters in
 * play, then freezes camera following, pausing, time and player start. It also opens the escort
 * wall, spawns the first wave's opening enemies and starts the event chain. FinishEvent undoes
 * those locks, closes the wall, optionally starts the wave and reattaches the HUD to the camera.
 * SetMovePlayer1 and SetMovePlayer2 are read at start, so they must be called before it. StartZoom
 * and FinishZoom detach and reattach the HUD around a zoom.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EscortEvent : EnvironmentEventTrigger {
	
	public ExecutionEventsController executionEvents_events = null;
	
	public MovePlayerEvent movePlayer_player1 = null;
	public MovePlayerEvent movePlayer_player2 = null;
	
	public ZoomEvent zoomEvent_zoom = null;
	
	public Vector3 v3_player2ZoomPosition = Vector3.zero;
	
	public GameObject go_escortWall = null;
	
	public string str_escortWithoutDoorSpriteName = null;
	
	public float f_delayToStart = 0.0f;
	
	public Wave wave_firstWave = null;

	public MovePlayerEvent movePlayer_enemy1 = null;
	public MovePlayerEvent movePlayer_enemy2 = null;
	public MovePlayerEvent movePlayer_enemy3 = null;

	public EventBase event_jurandir = null;
	public EventBase event_izzy = null;
	public EventBase event_jurandir_izzy = null;
	public EventBase event_jurandir_tetinha = null;
	public EventBase event_jurandir_allejo = null;
	public EventBase event_izzy_tetinha = null;
	public EventBase event_izzy_allejo = null;
	public EventBase event_tetinha = null;
	public EventBase event_tetinha_allejo = null;
	public EventBase event_allejo = null;
	
	bool b_jurandir = false;
	bool b_izzy = false;
	bool b_tetinha = false;
	bool b_allejo = false;
	bool b_movePlayer1 = false;
	bool b_movePlayer2 = false;
	
	public Enemy[] array_easyEnemies = new Enemy[3];
	public Enemy[] array_normalEnemies = new Enemy[3];
	public Enemy[] array_hardEnemies = new Enemy[3];

	public GameObject[] array_initialSpawnPoints = new GameObject[3];

	public List<tk2dCameraAnchor> list_cameraAnchor = new List<tk2dCameraAnchor>();

	public bool b_callWave = true;

	/// <summary>
	/// Records which of the four characters are present, then picks one dialog by a fixed priority:
	/// Jurandir, Izzy, Tetinha, Allejo. It uses at most two of them, so with Izzy, Tetinha and
	/// Allejo present, event_izzy_tetinha is chosen.
	/// </summary>
	void SelectDialog() {
		foreach (PlayerController player in StageController.Instance().GetCurrentPlayerList()) {
			switch (player.enum_type) {
			case PlayerController.PLAYER_TYPE.JURANDIR:
				b_jurandir = true;
				break;
			case PlayerController.PLAYER_TYPE.IZZY:
				b_izzy = true;
				break;
			case PlayerController.PLAYER_TYPE.TETINHA:
				b_tetinha = true;
				break;
			case PlayerController.PLAYER_TYPE.ALLEJO:
				b_allejo = true;
				break;
			}
		}

		// Stays null when none of the four types are present, and then no dialog is added.
		EventBase ev = null;

		if (b_jurandir) {
			if (b_izzy) {
				ev = event_jurandir_izzy;
			} else if (b_tetinha) {
				ev = event_jurandir_tetinha;
			} else if (b_allejo) {
				ev = event_jurandir_allejo;
			} else {
				ev = event_jurandir;
			}
		} else if (b_izzy) {
			if (b_tetinha) {
				ev = event_izzy_tetinha;
			} else if (b_allejo) {
				ev = event_izzy_allejo;
			} else {
				ev = event_izzy;
			}
		} else if (b_tetinha) {
			if (b_allejo) {
				ev = event_tetinha_allejo;
			} else {
				ev = event_tetinha;
			}
		} else if (b_allejo) {
			ev = event_allejo;
		} 
		
		if (ev != null) {
			// Appended, so the dialog runs after any events the list already holds.
			executionEvents_events.list_events.Add(ev);
		}
	}

	//We need to set the dynamic player objects
	public void SetMovePlayer1(PlayerController controller) {
		// A null controller is ignored and leaves the slot's flag false, which RealStartEvent
		// reads to adapt the scene to the players present.
		if (controller == null) {
			return;
		}
		movePlayer_player1.playerController_controller = controller;
		b_movePlayer1 = true;
	}
	
	public void SetMovePlayer2(PlayerController controller) {
		if (controller == null) {
			return;
		}
		movePlayer_player2.playerController_controller = controller;
		b_movePlayer2 = true;
	}
	
	public void StartEvent() {
		StartCoroutine(DelayStartEvent());
	}
	
	IEnumerator DelayStartEvent() {
		// Uses Unity's scaled time, so a time scale of zero holds back the start.
		yield return new WaitForSeconds(f_delayToStart);
		RealStartEvent();
	}
	
	public void RealStartEvent() {
		// Without a stage instance nothing runs, including the dialog choice.
		if (StageController.Instance() != null) {
			
			SelectDialog();
			
			if (GlobalInfo.Instance ().GetPlayer1InputKeys() != null) {
				GlobalInfo.Instance ().GetPlayer1InputKeys().joystick_mobile.HideJoystick (false);
				GlobalInfo.Instance ().GetPlayer1InputKeys().joystick_mobile.EnableJumpDialogButton (true);
			}
			
			StageController.Instance().camControl_camera.DisablePlayerLocked(true);
			StageController.Instance().hudController_inGameHud.BlockPauseGame();
			StageController.Instance().BlockPlayerStart(true);
			StageController.Instance().BlockTime(true);
			
			foreach(PlayerController playerController in StageController.Instance().GetCurrentPlayerList()) {
				playerController.LockPlayerInCameraRange(false);
			}
			
			if (go_escortWall != null) {
				go_escortWall.SetActive(false);
			}
			
			// With no second player, player 1's move no longer completes right at its start, so
			// the chain does not go on as soon as that move begins.
			if (!b_movePlayer2) {
				movePlayer_player1.b_goToNextEventAfterStart = false;
			}
			
			// With only the second slot filled, the zoom targets player 2's position instead.
			if (!b_movePlayer1 && b_movePlayer2) {
				zoomEvent_zoom.v3_finalPosition = v3_player2ZoomPosition;
			}

			Enemy[] enemies = new Enemy[3];
			//Select the correct enemies based on player difficult
			switch(GlobalInfo.Instance().GetGameDifficulty()) {
				case GlobalInfo.GameDifficulty.Izzy:
					enemies = array_easyEnemies;
					break;
				case GlobalInfo.GameDifficulty.Normal:
					enemies = array_normalEnemies;
					break;
				case GlobalInfo.GameDifficulty.Elite:
					enemies = array_hardEnemies;
					break;
			}

			// Enemy i spawns at array_initialSpawnPoints[i] and is handed to the i-th enemy move
			// event. A null wave stops spawning, and an index past the spawn points skips that
			// enemy.
			for(int i = 0; i < enemies.Length; i++) {
				if (wave_firstWave == null) {
					break;
				}
				Enemy enemy = wave_firstWave.CreateEnemy(enemies[i]);
				if ((enemy != null) && (i < array_initialSpawnPoints.Length)){
					enemy.transform.position = array_initialSpawnPoints[i].transform.position;
					switch(i) {
					case 0:
						if (movePlayer_enemy1 != null) {
							movePlayer_enemy1.playerController_controller = enemy.GetPlayerController();
						}
						break;
					case 1:
						if (movePlayer_enemy2 != null) {
							movePlayer_enemy2.playerController_controller = enemy.GetPlayerController();
						}
						break;
					case 2:
						if (movePlayer_enemy3 != null) {
							movePlayer_enemy3.playerController_controller = enemy.GetPlayerController();
						}
						break;
					}
					// Only enemies that were created and placed at a spawn point are added to the
					// wave's list_sceneEnemies.
					wave_firstWave.list_sceneEnemies.Add(enemy);
				}
			}

			// Started only after the dialog, move targets and enemy links are set, since the
			// events read them.
			executionEvents_events.StartEvents();
		}
	}

	/// <summary>
	/// Reverses RealStartEvent: players are locked to the camera range again, the wall returns, and
	/// every player's input keys are enabled.
	/// </summary>
	public void FinishEvent() {
		
		if (GlobalInfo.Instance ().GetPlayer1InputKeys() != null) {
			GlobalInfo.Instance ().GetPlayer1InputKeys().joystick_mobile.HideJoystick (false);
			GlobalInfo.Instance ().GetPlayer1InputKeys().joystick_mobile.EnableJumpDialogButton (false);
		}
		
		foreach(PlayerController playerController in StageController.Instance().GetCurrentPlayerList()) {
			playerController.LockPlayerInCameraRange(true);
		}
		
		if (go_escortWall != null) {
			go_escortWall.SetActive(true);
		}
		
		// With b_callWave false, the spawned enemies stay in place without the wave being started.
		if (wave_firstWave != null && b_callWave) {
			wave_firstWave.StartWave();
		}
		
		foreach (PlayerController controller in StageController.Instance().GetCurrentPlayerList()) {
			controller.playerIn_input.keys_userInputKeys.b_enabled = true;
		}
		
		// The HUD is reparented to the camera before camera following resumes.
		FinishZoom();
		StageController.Instance().camControl_camera.DisablePlayerLocked(false);
		StageController.Instance().hudController_inGameHud.AuthorizePauseGame();
		StageController.Instance().BlockPlayerStart(false);
		StageController.Instance().BlockTime(false);
	}
	
	/// <summary>
	/// Each HUD part is checked for null, so a scene without the car sprite or door simply skips
	/// that part.
	/// </summary>
	public void BrokenCar() {
		if (StageController.Instance() != null) {
			if (StageController.Instance().hudController_inGameHud != null) {
				if (StageController.Instance().hudController_inGameHud.mainMenuCarSpriteAnim != null) {
					StageController.Instance().hudController_inGameHud.mainMenuCarSpriteAnim.Sprite.SetSprite(str_escortWithoutDoorSpriteName);
				}
				
				if (StageController.Instance().hudController_inGameHud.mainMenuCarDoor != null) {
					StageController.Instance().hudController_inGameHud.mainMenuCarDoor.SetActive(true);
				}
			}
		}
	}

	public void StartZoom() {
		// Unparenting the HUD and disabling its anchors keeps it from following the camera during
		// a zoom. FinishZoom reverses both.
		StageController.Instance().hudController_inGameHud.transform.parent = null;
		foreach (tk2dCameraAnchor anchor in list_cameraAnchor) {
			anchor.enabled = false;
		}
	}

	public void FinishZoom() {
		StageController.Instance().hudController_inGameHud.transform.parent = StageController.Instance().camControl_camera.transform;
		foreach (tk2dCameraAnchor anchor in list_cameraAnchor) {
			anchor.enabled = true;
		}
	}
}
