/*
 * Moves the camera horizontally after a leading player, clamps it to stage or wave limits, and
 * passes the camera's motion to the parallax layers. It also runs iTween shakes on a list of
 * objects. Each LateUpdate gathers lock states from living players, picks a leader moving away
 * from the stage centre, translates by that leader's x velocity and sets the parallax speed. When
 * player locking is disabled, the camera is left to be moved elsewhere and parallax speed follows
 * the camera's own frame-to-frame displacement instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraController : MonoBehaviour {

	public tk2dCamera cam_mainCamera = null;

	public float f_limitLeft = 0.0f;
	public float f_limitRight = 0.0f;

	public List<SimpleParallax> list_parallaxList = new List<SimpleParallax>();
	public Vector3 v3_lastPosition = Vector3.zero;

	public bool b_forceLeftLocked = false;
	public bool b_forceRightLocked = false;

	public StageController stageController_controller = null;

	public float f_displacementMove = 0.0f;

	public bool b_lockByStep = false;

	public float f_defaultParallaxVelocity = 2.0f;

	//Used to control the camera shake
	public List<ShakeItem> list_shakeElements = new List<ShakeItem>();

	//Player last camera controller
	PlayerController player_lastPlayer = null;

	float f_waveLimitLeft = 0.0f;
	float f_waveLimitRight = 0.0f;

	bool b_waveInAction = false;

	bool b_disablePlayerLocked = false;

	bool b_inShake = false;

	int i_shakeCount = 0;
	
	// Use this for initialization
	void Start () {
		// Forces a 1280x720 fullscreen resolution once, and records the starting position so the
		// first parallax comparison has a baseline.
		Screen.SetResolution (1280, 720, true);
		v3_lastPosition = transform.position;
	}

	public float GetWaveLimitRight() { return f_waveLimitRight; }
	public float GetWaveLimitLeft() { return f_waveLimitLeft; }

	/// <summary>
	/// While a wave is active, these limits replace f_limitLeft and f_limitRight in the clamp.
	/// DisableWave returns the camera to the stage limits.
	/// </summary>
	public void SetInWave(float limitLeft, float limitRight) {
		b_waveInAction = true;
		f_waveLimitLeft = limitLeft;
		f_waveLimitRight = limitRight;
	}

	public void DisableWave() {
		b_waveInAction = false;
		f_waveLimitLeft = 0.0f;
		f_waveLimitRight = 0.0f;
	}

	//This call is used to disable automatic player locking
	public void DisablePlayerLocked(bool disable) { b_disablePlayerLocked = disable; }

	//This method call the anim component to shake the camera
	public void MakeShake() {
		// Blocks a new shake until every tween from the last batch has called Return. With an
		// empty list, b_inShake stays false.
		if (b_inShake) { 
			return;
		}
		foreach(ShakeItem shakeObject in list_shakeElements) {
			b_inShake = true;

			Vector3 amount = new Vector3 (0.0f, shakeObject.f_shakeDisplacement, 0);

			Hashtable args = new Hashtable ();
			args.Add("amount", amount);
			args.Add("speed", shakeObject.f_shakeVelocity);
			// iTween calls Return on this game object when each shake ends, which counts
			// i_shakeCount back down to zero.
			args.Add ("oncomplete", "Return");
			args.Add ("oncompletetarget", gameObject);
			iTween.ShakePosition (shakeObject.go_shakeObject, args);
			i_shakeCount++;
		}
	}

	public bool makeshake = false;

	public void Return() {
		if (!b_inShake) {
			return;
		}
		i_shakeCount--;
		if (i_shakeCount == 0) {
			b_inShake = false;
		}
	}

	void LateUpdate () {
		// While this flag is set, a new shake starts as soon as the previous batch ends.
		if (makeshake) {
			MakeShake();
		} 
		if (b_disablePlayerLocked) {
			foreach(SimpleParallax parallax in list_parallaxList) {						
				Vector3 actualPosition = transform.position;					
				if ((actualPosition - v3_lastPosition).magnitude != 0) {					
					// Parallax speed mirrors the camera's x step: moving +0.5 in a frame with
					// f_defaultParallaxVelocity 2 gives a speed of -1.
					parallax.speed = -((actualPosition.x - v3_lastPosition.x) * f_defaultParallaxVelocity);						
				} else {					
					parallax.speed = 0;						
				}				
			}					
			v3_lastPosition = transform.position;			
			return;					
		}

		// Pinning the left limit to the current x lets the camera advance but never scroll back
		// left.
		if (b_lockByStep) {
			f_limitLeft = transform.position.x;
		}

		bool b_lockedLeft = false;
		bool b_lockedRight = false;

		bool b_lockedLeftShow = false;
		bool b_lockedRightShow = false;

		bool b_changePlayer = false;
		//We need to check if all player in a state of lockded
		foreach (PlayerController playerController in stageController_controller.GetCurrentPlayerList()) {
			if (!playerController.GetPlayerDead()) {
				if (playerController.GetLockedLeft ()) {
					b_lockedLeft = true;
				} else if (playerController.GetLockedRight ()) {
					b_lockedRight = true;
				} 
			}
		}

		bool b_candidatePlayer = false;
		//Check if the leader is locked
		if (player_lastPlayer != null) {
			if (player_lastPlayer.GetLockedLeft () || 
				player_lastPlayer.GetLockedRight () ||
				player_lastPlayer.GetPlayerState() != PlayerController.PLAYER_STATES.WALK ||
				player_lastPlayer.GetPlayerState() != PlayerController.PLAYER_STATES.RUN) {
				player_lastPlayer = null;
				b_candidatePlayer = true;
			}
		} else {
			b_candidatePlayer = true;
		}

		//Search for leader
		if (b_candidatePlayer) {
			// Among living, uncaptured players, keeps the one farthest from go_center on the side
			// it is moving toward, provided that distance exceeds f_displacementMove. For example,
			// with the centre at 0 and a threshold of 1, a player at -2 moving left is chosen with
			// displacement 2, and a player at -0.5 is ignored.
			float f_currentDisplacement = 0;
			foreach (PlayerController playerController in stageController_controller.GetCurrentPlayerList()) {
				if (!playerController.GetPlayerDead() &&
				    playerController.GetPlayerState() != PlayerController.PLAYER_STATES.DEAD &&
				    playerController.GetPlayerState() != PlayerController.PLAYER_STATES.CAPTURED &&
				    playerController.GetPlayerState() != PlayerController.PLAYER_STATES.CAPTURED_HIT &&
				    playerController.GetPlayerState() != PlayerController.PLAYER_STATES.CAPTURED_THROW) {
					if ((playerController.GetVelocity().x < 0) && (!b_lockedRight) && (!b_forceLeftLocked) && (!b_changePlayer)) {
						if ((b_lockedLeftShow && playerController.GetPlayerState() == PlayerController.PLAYER_STATES.RUN) || !b_lockedLeftShow) {
							float distance = playerController.gameObject.transform.position.x - stageController_controller.go_center.transform.position.x;
							if (distance < 0) {
								distance = Mathf.Abs(distance);
								if (distance > f_currentDisplacement) {
									if (distance > f_displacementMove) {
										player_lastPlayer = playerController;
										f_currentDisplacement = distance;
										if (playerController.GetPlayerState() == PlayerController.PLAYER_STATES.RUN) {
											// Once a running player is chosen, b_lockedLeftShow
											// lets only running players replace it.
											b_lockedLeftShow = true;						
										}
										// Choosing a left-mover sets b_lockedRightShow, which
										// stops right-movers from being picked this frame. In the
										// same way, b_changePlayer stops left-movers after a
										// right-mover, so the first direction found in list order
										// wins.
										b_lockedRightShow = true;
									}
								}
							}
						}
					} else if ((playerController.GetVelocity().x > 0) && (!b_lockedLeft) && (!b_forceRightLocked) && (!b_lockedRightShow)) {
						if ((b_lockedLeftShow && playerController.GetPlayerState() == PlayerController.PLAYER_STATES.RUN) || !b_lockedLeftShow) {
							float distance = playerController.gameObject.transform.position.x - stageController_controller.go_center.transform.position.x;
							if (distance > 0) {
								distance = Mathf.Abs(distance);
								if (distance > f_currentDisplacement) {
									if (distance > f_displacementMove) {
										player_lastPlayer = playerController;
										f_currentDisplacement = distance;
										if (playerController.GetPlayerState() == PlayerController.PLAYER_STATES.RUN) {
											b_lockedLeftShow = true;
										}
										b_changePlayer = true;
									}
								}
							}
						}
					}
				}
			}
		}

		//If player last is define we need to move the camera
		if (player_lastPlayer != null) {
			
			Vector3 moveRight = new Vector3(player_lastPlayer.GetVelocity().x, 0, 0);
			// Steps by the leader's x velocity over the frame, then clamps. For example, velocity
			// 4 at 0.02 s moves the camera 0.08 unless that passes a limit.
			transform.Translate(moveRight * Time.deltaTime);

			float f_timeLimitLeft = f_limitLeft;
			float f_timeLimitRight = f_limitRight;

			if (b_waveInAction) {
				f_timeLimitLeft = f_waveLimitLeft;
				f_timeLimitRight = f_waveLimitRight;
			}

			float clampX = Mathf.Clamp (transform.position.x, f_timeLimitLeft, f_timeLimitRight);
			transform.position = new Vector3(clampX, transform.position.y, transform.position.z);
			
			Vector3 actualPosition = transform.position;
			foreach(SimpleParallax parallax in list_parallaxList) {
				// When the clamp holds the camera at a limit, its position equals last frame's, so
				// the parallax stops instead of scrolling with the leader.
				if ((actualPosition - v3_lastPosition).magnitude != 0) {
					parallax.speed = -player_lastPlayer.GetVelocity().x;
				} else {
					parallax.speed = 0;
				}
			}
		} else {
			foreach(SimpleParallax parallax in list_parallaxList) {
				parallax.speed = 0;
			}
		}

		// Stored after all movement, so the next frame's comparisons measure this frame's final
		// position.
		v3_lastPosition = transform.position;
	}
}
