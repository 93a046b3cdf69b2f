/*
 * Runs a stage's truck sequence as an environment trigger. Both base-class hooks start a
 * presentation with player input off and the truck shown. EndPresentation gives control back and
 * starts the TruckEvent coroutine. On every unpaused frame, that coroutine moves the player spawn
 * points with the truck during a wave, sends the truck berserk past the wave limit, and sets off
 * the broken points in list order. WaveStart, WaveEnd and GoRightInfinity forward to the truck
 * while keeping the wave flag and limit that the coroutine reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TruckEnvironmentEvent : EnvironmentEventTrigger
{

		public ExecutionEventsController executionEvents_events;

		public Truck truck_truck;

		public ChangeMusic changeMusic_music;

		/// <summary>
		/// Distance kept left of a wave's right limit; a truck past the resulting x goes berserk.
		/// </summary>
		public float f_limitWaveDistanceFromRightReferenceFromCamera = 0.5f;
		public List<TruckBrokenPoint> list_brokenPoints = new List<TruckBrokenPoint>();

		public GameObject go_spawnPointPlayer1;
		public GameObject go_spawnPointPlayer2;
		public GameObject go_spawnPointPlayer3;
		public GameObject go_spawnPointPlayer4;

		//===========
		// PRIVATES
		//===========
		float f_currentLimitWaveDistanceFromRightReferenceFromCamera = 5000;

		float f_currentWaveLimit;

		bool b_inWave;

		/// <summary>
		/// The stage's spawn points as cached in Start; they are restored while the truck is behind
		/// the camera and at the end point.
		/// </summary>
		GameObject go_defaultSpawnPointPlayer1;
		GameObject go_defaultSpawnPointPlayer2;
		GameObject go_defaultSpawnPointPlayer3;
		GameObject go_defaultSpawnPointPlayer4;

		Wave wave_currentWave;

		/// <summary>
		/// Set once the truck goes berserk; the coroutine then ends on its next pass.
		/// </summary>
		bool b_finishGame;

		//=============
		// UNITY'S API
		//=============
		protected override void InCameraFrustom()
		{
				StartEvent();
		}

		protected override void InRange()
		{
				StartEvent();
		}

		/// <summary>
		/// Freezes player input and frees players from the camera range while the truck appears and
		/// the execution events run; pausing stays blocked until EndPresentation.
		/// </summary>
		public void StartEvent()
		{
				if(GlobalInfo.Instance().GetPlayer1InputKeys() != null)
				{
						GlobalInfo.Instance().GetPlayer1InputKeys().joystick_mobile.HideJoystick(false);
						GlobalInfo.Instance().GetPlayer1InputKeys().joystick_mobile.EnableJumpDialogButton(true);
				}

				foreach(PlayerController controller in StageController.Instance().GetCurrentPlayerList())
				{
						controller.DisableInputs(true);
						controller.LockPlayerInCameraRange(false);
				}

				truck_truck.AddTruckInGame();

				StageController.Instance().camControl_camera.DisablePlayerLocked(true);
				executionEvents_events.StartEvents();

				StageController.Instance().hudController_inGameHud.BlockPauseGame();
		}

		/// <summary>
		/// Undoes StartEvent's input, camera and pause changes, then starts TruckEvent.
		/// </summary>
		public void EndPresentation()
		{
				if(GlobalInfo.Instance().GetPlayer1InputKeys() != null)
				{
						GlobalInfo.Instance().GetPlayer1InputKeys().joystick_mobile.HideJoystick(false);

						GlobalInfo.Instance().GetPlayer1InputKeys().joystick_mobile.EnableJumpDialogButton(false);
				}

				foreach(PlayerController controller in StageController.Instance().GetCurrentPlayerList())
				{
						controller.DisableInputs(false);
						controller.LockPlayerInCameraRange(true);
				}

				StageController.Instance().camControl_camera.DisablePlayerLocked(false);
				StartCoroutine(TruckEvent());

				StageController.Instance().hudController_inGameHud.AuthorizePauseGame();
		}

		void Start()
		{
				go_defaultSpawnPointPlayer1 = StageController.Instance().go_defaultSpawnPointPlayer1;
				go_defaultSpawnPointPlayer2 = StageController.Instance().go_defaultSpawnPointPlayer2;
				go_defaultSpawnPointPlayer3 = StageController.Instance().go_defaultSpawnPointPlayer3;
				go_defaultSpawnPointPlayer4 = StageController.Instance().go_defaultSpawnPointPlayer4;
		}

		IEnumerator TruckEvent()
		{
				while(true)
				{
						if(StageController.Instance() != null)
						{
								// Waits here during a pause or special, so no check runs then.
								while(StageController.Instance().GamePaused() ||
									StageController.Instance().GetSpecialInAction())
								{
										yield return null;
								}
						}

						if(b_finishGame)
								yield break;

						if(b_inWave)
						{
								// While the truck is right of the camera's x, players respawn at
								// this event's points; otherwise they respawn at the cached
								// defaults.
								if(truck_truck.transform.position.x > StageController.Instance().camControl_camera.transform.position.x)
								{
										StageController.Instance().go_defaultSpawnPointPlayer1 = go_spawnPointPlayer1;
										StageController.Instance().go_defaultSpawnPointPlayer2 = go_spawnPointPlayer2;
										StageController.Instance().go_defaultSpawnPointPlayer3 = go_spawnPointPlayer3;
										StageController.Instance().go_defaultSpawnPointPlayer4 = go_spawnPointPlayer4;
								}
								else
								{
										StageController.Instance().go_defaultSpawnPointPlayer1 = go_defaultSpawnPointPlayer1;
										StageController.Instance().go_defaultSpawnPointPlayer2 = go_defaultSpawnPointPlayer2;
										StageController.Instance().go_defaultSpawnPointPlayer3 = go_defaultSpawnPointPlayer3;
										StageController.Instance().go_defaultSpawnPointPlayer4 = go_defaultSpawnPointPlayer4;
								}

								StageController.Instance().UpdateSpawnPoints();

								// The limit is the wave's right limit minus the offset, so 20 and
								// 0.5 give 19.5.
								if(truck_truck.transform.position.x > f_currentLimitWaveDistanceFromRightReferenceFromCamera)
								{
										StageController.Instance().BlockPlayerStart(true);
										truck_truck.BerserkMode();

										if(wave_currentWave != null)
										{
												wave_currentWave.BlockWave(true);
										}

										b_finishGame = true;
								}
						}


						// Only the first remaining point is tested each frame, so points fire in
						// list order as the truck's x passes each start point.
						if(list_brokenPoints.Count > 0)
						{
								if(list_brokenPoints[0].ObjectStartBroken(truck_truck.gameObject))
								{
										truck_truck.StartBroken(list_brokenPoints[0].go_endBronkenPoint.transform.position);

										// At the end point the coroutine ends, and any later
										// points in the list are never read.
										if(list_brokenPoints[0].b_endPoint)
										{
												if(changeMusic_music != null)
												{
														changeMusic_music.StartChangeMusic();
												}

												truck_truck.EndEvent();
												StageController.Instance().go_defaultSpawnPointPlayer1 = go_defaultSpawnPointPlayer1;
												StageController.Instance().go_defaultSpawnPointPlayer2 = go_defaultSpawnPointPlayer2;
												StageController.Instance().go_defaultSpawnPointPlayer3 = go_defaultSpawnPointPlayer3;
												StageController.Instance().go_defaultSpawnPointPlayer4 = go_defaultSpawnPointPlayer4;
												yield break;
										}

										// The limit and wave_currentWave both come from the point
										// just reached. Each point's wave must be set unless it is
										// the end point.
										f_currentLimitWaveDistanceFromRightReferenceFromCamera =
												list_brokenPoints[0].wave_wavePoint.GetGlobalRightLimit() - f_limitWaveDistanceFromRightReferenceFromCamera;

										if(list_brokenPoints.Count > 0 && list_brokenPoints[0].wave_wavePoint != null)
										{
												wave_currentWave = list_brokenPoints[0].wave_wavePoint;
										}

										// Removing the reached point makes the next one first.
										list_brokenPoints.RemoveAt(0);
								}
						}

						yield return null;
				}
		}

		public void WaveStart()
		{
				b_inWave = true;

				truck_truck.WaveStart();
		}

		public void WaveEnd()
		{
				b_inWave = false;

				f_currentLimitWaveDistanceFromRightReferenceFromCamera = 5000;

				truck_truck.WaveEnd();
		}

		/// <summary>
		/// Starts NormalMovement without touching b_inWave or the limit.
		/// </summary>
		public void GoRightInfinity()
		{
				truck_truck.NormalMovement();
		}

		/// <summary>
		/// Draws a marker at the event and a red line from start to end of each remaining broken
		/// point.
		/// </summary>
		public override void DrawGizmos()
		{
				Gizmos.color = Color.red;
				Gizmos.DrawSphere(transform.position, 0.03f);

				foreach(TruckBrokenPoint point in list_brokenPoints)
				{
						Gizmos.color = Color.red;
						Gizmos.DrawLine(point.go_startBrokenPoint.transform.position, point.go_endBronkenPoint.transform.position);
				}
		}

}

/// <summary>
/// Inspector entry: passing go_startBrokenPoint breaks the truck down, the truck rolls to
/// go_endBronkenPoint, wave_wavePoint supplies the next limit, and b_endPoint ends the event.
/// </summary>
[System.Serializable]
public struct TruckBrokenPoint
{
		public Wave wave_wavePoint;
		public GameObject go_startBrokenPoint;
		public GameObject go_endBronkenPoint;
		public bool b_endPoint;

		/// <summary>
		/// True once go's x is strictly greater than the start point's x; y and z are ignored.
		/// </summary>
		public bool ObjectStartBroken(GameObject go)
		{
				if(go.transform.position.x > go_startBrokenPoint.transform.position.x)
				{
						return true;
				}

				return false;
		}
}
