/*
 * Drives a side-scrolling truck using iTween moves and a small state machine, and keeps its sprite
 * animation, engine volume, particles and hit collider in step with each state. Until
 * AddTruckInGame is called, the state stays at OUT_GAME and Update does nothing. After that,
 * public calls start moves for normal driving, wave steps, breakdowns, a locked stop or berserk
 * driving. iTween completion callbacks (Stay, BrokenEnd, GameOver) then put the truck into its
 * next state. Update polls timers for wave steps, the delayed smoke and random cow sounds. It also
 * stops or restarts the truck from the players' states after TruckHit reports a hit through
 * HitPlayer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Truck : MonoBehaviour
{
		public tk2dSpriteAnimator sprAnim_animator;

		public tk2dSprite spr_sombra;

		/// <summary>
		/// When true, the hit collider is switched off each time the truck goes idle or broken, so
		/// a standing truck hurts no one; every move switches it back on.
		/// </summary>
		public bool b_hideHitInStay = false;

		public TruckHit truckHit_truckHit;

		/// <summary>
		/// Clip names looked up on sprAnim_animator; each clip is replayed only when it is not
		/// already the current clip, so repeated calls do not restart the animation.
		/// </summary>
		public string str_goRightAnimation;
		public string str_goLeftAnimation;
		public string str_idleAnimation;
		public string str_brokenAnimation;

		/// <summary>
		/// Values passed to iTween as "speed" for normal driving, rolling to a broken point, each
		/// wave step and berserk driving.
		/// </summary>
		public float f_normalVelocity;
		public float f_brokenVelocity;
		public float f_waveVelocity;
		public float f_berserkVelocity;

		/// <summary>
		/// Distance in x of one wave step; the first step comes f_timeToStartAvanceInWave seconds
		/// after WaveStart, then one every f_timeStepToMoveRight seconds.
		/// </summary>
		public float f_waveDisplacement;
		public float f_timeToStartAvanceInWave;
		public float f_timeStepToMoveRight;

		public ParticleSystem particle_firstParticle;
		public ParticleSystem particle_smoke;

		public AudioSource audioS_source;

		public AudioClipPlus audioClipP_start;
		public AudioClipPlus audioClipP_startFail;
		public AudioClipPlus audioClipP_broken;
		public AudioClipPlus audioClipP_backfire;
		public AudioClipPlus audioClipP_hit;
		public AudioClipPlusBehaviour audioClipPB_engine;

		public List<AudioClipPlus> list_horns = new List<AudioClipPlus>();
		public List<AudioClipPlus> list_cows = new List<AudioClipPlus>();

		public AudioClipPlus audioClipP_finalHorn;

		/// <summary>
		/// Range in seconds for the random wait between cow sounds.
		/// </summary>
		public float f_minCowTime;
		public float f_maxCowTime;

		/// <summary>
		/// Engine loop volumes written to audioClipPB_engine while standing, rolling broken and
		/// driving.
		/// </summary>
		public float f_stoppedVolume;
		public float f_brokenVolume;
		public float f_goRightVolume;

		//==============
		// enums
		//==============
		public enum CURRENT_STATE{
			/// <summary>
			/// First member, so it is the default of enum_currentState; Update ignores the truck
			/// here, and BrokenEnd returns it here at the final broken point.
			/// </summary>
			OUT_GAME,
			IDLE,
			GO_RIGHT,
			/// <summary>
			/// START_BROKEN lasts for the roll to a broken point; BROKEN is set when that roll
			/// completes.
			/// </summary>
			START_BROKEN,
			BROKEN
		}

		//============
		// privates
		//============
		CURRENT_STATE enum_currentState;

		/// <summary>
		/// Countdown from BrokenEnd to the switch from the first particle to the smoke; it only
		/// counts while b_activeParticle is set.
		/// </summary>
		float f_currentTimeToStartSecondParticle;
		bool b_activeParticle;

		/// <summary>
		/// Wave timers: first the wait before moving, then the interval between steps; each bool
		/// says which countdown runs.
		/// </summary>
		float f_currentTimeToStartAvanceInWave;
		bool b_testTimeToWaveAvance;

		float f_currentTimeToMoveRight;
		bool b_authorizeWaveMovement;

		bool b_inWave;

		/// <summary>
		/// Set during a pause or special, so the tween is paused once and resumed once.
		/// </summary>
		bool b_stopped;

		/// <summary>
		/// b_stoppedHit marks a hit waiting for Update to see a player knocked down; b_return then
		/// waits until no player is down before driving on.
		/// </summary>
		bool b_stoppedHit;
		bool b_return;

		/// <summary>
		/// Seconds to the next cow sound; zero means a new random wait is drawn.
		/// </summary>
		float f_currentCowsTime;

		/// <summary>
		/// Set by EndEvent, so that the next BrokenEnd takes the truck out of play.
		/// </summary>
		bool b_endEvent;

		/// <summary>
		/// Set by StopAvance: wave steps keep their horn, animation and sound but do not move.
		/// </summary>
		bool b_lockedMovement;

		/// <summary>
		/// Set by BerserkMode; Update then skips everything after the cow sounds.
		/// </summary>
		bool b_berserk;

		//==============
		// UNITY'S API
		//==============
		void Start()
		{
				// Visuals and particles stay hidden until AddTruckInGame shows the truck.
				sprAnim_animator.gameObject.SetActive(false);
				spr_sombra.gameObject.SetActive(false);
				particle_smoke.enableEmission = false;
				particle_firstParticle.gameObject.SetActive(false);
		}

		void Update()
		{
				if(enum_currentState == CURRENT_STATE.OUT_GAME)
						return;

				if(StageController.Instance() != null)
				{
						// During a pause or special, the tween is paused only on the first such
						// frame, and the rest of Update is skipped, so no timer advances.
						if(StageController.Instance().GamePaused() ||
						   StageController.Instance().GetSpecialInAction())
						{
								if(!b_stopped)
								{
										b_stopped = true;
										iTween.Pause(gameObject);
								}
								return;
						}
				}

				// The first frame after the pause ends resumes the tween.
				if(StageController.Instance() != null && !StageController.Instance().GamePaused() &&
				   b_stopped && !StageController.Instance().GetSpecialInAction())
				{
						b_stopped = false;
						iTween.Resume(gameObject);
				}

				// A new wait between f_minCowTime and f_maxCowTime is drawn whenever the counter
				// sits at zero; with 4 and 8, a cow sounds every 4 to 8 seconds. After each sound
				// the counter is clamped to 0, so the next frame draws again.
				if(f_currentCowsTime <= 0)
				{
						f_currentCowsTime = Random.Range(f_minCowTime, f_maxCowTime);
				}

				if(f_currentCowsTime > 0)
				{
						f_currentCowsTime -= GlobalUtils.GetFrameTime();

						if(f_currentCowsTime <= 0)
						{
								f_currentCowsTime = 0;

								AudioClipPlus audioClipP_cow = AudioClipPlus.SelectAudioClip(list_cows);

								if(audioClipP_cow != null)
								{
										audioClipP_cow.PlaySoundSFX(audioS_source);
								}
						}
				}

				// In berserk mode the cows keep sounding, but particles, wave steps and the
				// stop/return checks no longer run.
				if(b_berserk)
						return;

				// 0.3 seconds after BrokenEnd, the first particle is hidden and the smoke takes
				// over.
				if(b_activeParticle)
				{
						f_currentTimeToStartSecondParticle -= GlobalUtils.GetFrameTime();

						if(f_currentTimeToStartSecondParticle <= 0)
						{
								b_activeParticle = false;
								particle_smoke.enableEmission = true;
								particle_smoke.Play();
								particle_firstParticle.gameObject.SetActive(false);
						}
				}

				if(b_inWave)
				{
						// When the start delay runs out, the engine starts, the smoke turns off
						// and the step timer is primed; with a delay of 1 and a step of 2, steps
						// fall at 3, 5, 7 seconds after WaveStart.
						if(b_testTimeToWaveAvance)
						{
								f_currentTimeToStartAvanceInWave -= GlobalUtils.GetFrameTime();

								if(f_currentTimeToStartAvanceInWave <= 0)
								{
										b_testTimeToWaveAvance = false;
										b_authorizeWaveMovement = true;
										audioClipP_start.PlaySoundSFX(audioS_source);
										audioClipPB_engine.acp_audioClip.f_volume = f_stoppedVolume;

										f_currentTimeToMoveRight = f_timeStepToMoveRight;

										particle_smoke.enableEmission = false;
								}
						}

						if(b_authorizeWaveMovement)
						{
								f_currentTimeToMoveRight -= GlobalUtils.GetFrameTime();

								if(f_currentTimeToMoveRight <= 0)
								{
										f_currentTimeToMoveRight = f_timeStepToMoveRight;

										// The interval restarts before each step, keeping a fixed
										// rhythm; with b_lockedMovement set, the step plays but
										// does not move.
										WaveMovement(b_lockedMovement);
								}
						}
				}

				// A hit outside a wave is dropped if the truck is breaking down or a wave began.
				// Otherwise, the check repeats each frame until some player is dead, recovering or
				// stunned; the truck then stays and b_return takes over.
				if(b_stoppedHit)
				{
						if(enum_currentState == CURRENT_STATE.START_BROKEN ||
						   b_inWave)
						{
								b_stoppedHit = false;
						}
						else
						{
								foreach(PlayerController player in StageController.Instance().GetCurrentPlayerList())
								{
										if(player.GetPlayerState() == PlayerController.PLAYER_STATES.DEAD ||
										   player.GetPlayerState() == PlayerController.PLAYER_STATES.RECOVERY ||
										   player.GetPlayerState() == PlayerController.PLAYER_STATES.STUN)
										{
												b_stoppedHit = false;
												b_return = true;
												Stay();
										}
								}
						}
				}
				else if(b_return)
				{
						if(enum_currentState == CURRENT_STATE.START_BROKEN ||
						   b_inWave)
						{
								b_return = false;
						}
						else
						{
								// The truck drives on only when no player is dead, recovering or
								// stunned; an empty player list also counts as nobody down.
								bool b_someOneHit = true;

								foreach(PlayerController player in StageController.Instance().GetCurrentPlayerList())
								{
										if(player.GetPlayerState() == PlayerController.PLAYER_STATES.DEAD ||
										   player.GetPlayerState() == PlayerController.PLAYER_STATES.RECOVERY ||
										   player.GetPlayerState() == PlayerController.PLAYER_STATES.STUN)
										{
												b_someOneHit = false;
												break;
										}
								}

								if(b_someOneHit)
								{
										b_return = false;
										NormalMovement();
								}
						}
				}

				// Runs every frame, so a dead player keeps the truck stopped even after the return
				// logic tries to restart it; a breakdown, rolling or reached, is left as it is.
				foreach(PlayerController player in StageController.Instance().GetCurrentPlayerList())
				{
						if(player.GetPlayerDead() &&
						   enum_currentState != CURRENT_STATE.START_BROKEN &&
						   enum_currentState != CURRENT_STATE.BROKEN)
						{
								Stay();
						}
				}
		}

		//==============
		// CUSTOM METHODS
		//==============
		public void AddTruckInGame()
		{
				// Leaving OUT_GAME lets Update run; the engine loop starts at the standing volume.
				enum_currentState = CURRENT_STATE.IDLE;

				if(b_hideHitInStay)
				{
						truckHit_truckHit.gameObject.SetActive(false);
				}

				if(sprAnim_animator != null)
				{
						sprAnim_animator.gameObject.SetActive(true);

						if(spr_sombra != null)
						{
								spr_sombra.gameObject.SetActive(true);
						}

						if(sprAnim_animator.CurrentClip != null)
						{
								if(sprAnim_animator.CurrentClip.name != str_idleAnimation)
								{
										sprAnim_animator.Play(sprAnim_animator.GetClipByName(str_idleAnimation));
								}
						}
						else
						{
								sprAnim_animator.Play(sprAnim_animator.GetClipByName(str_idleAnimation));
						}
				}

				audioClipPB_engine.acp_audioClip.f_volume = f_stoppedVolume;
				audioClipPB_engine.acp_audioClip.PlaySoundBGM();
				audioClipP_start.PlaySoundSFX(audioS_source);
		}

		/// <summary>
		/// Also the iTween completion target of every wave step. It stops any tween, plays the idle
		/// clip and sets the standing engine volume, but leaves b_lockedMovement and the wave flags
		/// as they are.
		/// </summary>
		void Stay()
		{
				iTween.Stop(gameObject);

				enum_currentState = CURRENT_STATE.IDLE;

				if(b_hideHitInStay)
				{
						truckHit_truckHit.gameObject.SetActive(false);
				}

				if(sprAnim_animator != null)
				{
						if(sprAnim_animator.CurrentClip != null)
						{
								if(sprAnim_animator.CurrentClip.name != str_idleAnimation)
								{
										sprAnim_animator.Play(sprAnim_animator.GetClipByName(str_idleAnimation));
								}
						}
						else
						{
								sprAnim_animator.Play(sprAnim_animator.GetClipByName(str_idleAnimation));
						}
				}

				audioClipPB_engine.acp_audioClip.f_volume = f_stoppedVolume;
		}

		/// <summary>
		/// Called by TruckHit after the truck touches a player. Inside a wave the truck stops at
		/// once; otherwise Update waits until a player is knocked down before stopping.
		/// </summary>
		public void HitPlayer()
		{
				audioClipP_hit.PlaySoundSFX(audioS_source);

				if(b_inWave)
				{
						Stay();
				}
				else
				{
						b_stoppedHit = true;
				}
		}
		#region BROKEN MOVEMENT

		/// <summary>
		/// Rolls only along x to endPosition.x, keeping its own y and z and slowing toward the end
		/// with easeOutQuad. Any running tween is stopped first, and BrokenEnd runs when this one
		/// completes.
		/// </summary>
		public void StartBroken(Vector3 endPosition)
		{
				enum_currentState = CURRENT_STATE.START_BROKEN;

				iTween.Stop(gameObject);

				Hashtable hash = new Hashtable();


				hash.Add("easeType", iTween.EaseType.easeOutQuad);

				hash.Add("position", new Vector3(endPosition.x, transform.position.y, transform.position.z));
				hash.Add("speed", f_brokenVelocity);

				hash.Add("oncomplete", "BrokenEnd");
				hash.Add("oncompletetarget", gameObject);

				iTween.MoveTo(gameObject, hash);

				audioClipP_broken.PlaySoundSFX(audioS_source);
				audioClipPB_engine.acp_audioClip.f_volume = f_brokenVolume;
		}

		void BrokenEnd()
		{
				enum_currentState = CURRENT_STATE.BROKEN;

				// After EndEvent the state ends at OUT_GAME, so Update stops and the timed smoke
				// switch below would never happen; the smoke is started here instead and the cow
				// clips are muted through zero volume.
				if(b_endEvent)
				{
						enum_currentState = CURRENT_STATE.OUT_GAME;

						foreach(AudioClipPlus audiopP_cow in list_cows)
						{
								audiopP_cow.f_volume = 0;
						}

						particle_smoke.enableEmission = true;
						particle_smoke.Play();
				}

				iTween.Stop(gameObject);

				if(b_hideHitInStay)
				{
						truckHit_truckHit.gameObject.SetActive(false);
				}

				if(sprAnim_animator != null)
				{
						if(sprAnim_animator.CurrentClip != null)
						{
								if(sprAnim_animator.CurrentClip.name != str_brokenAnimation)
								{
										sprAnim_animator.Play(sprAnim_animator.GetClipByName(str_brokenAnimation));
								}
						}
						else
						{
								sprAnim_animator.Play(sprAnim_animator.GetClipByName(str_brokenAnimation));
						}
				}

				particle_firstParticle.gameObject.SetActive(true);
				particle_firstParticle.Play();
				b_activeParticle = true;
				// Update hides the first particle and starts the smoke 0.3 seconds from here.
				f_currentTimeToStartSecondParticle = 0.3f;

				audioClipPB_engine.acp_audioClip.f_volume = 0;
				audioClipP_backfire.PlaySoundSFX(audioS_source);
		}
		#endregion

		#region WAVE

		/// <summary>
		/// Only arms the start countdown; the moves come from Update. A broken truck plays the
		/// failed-start sound, but its steps still begin once the delay is over.
		/// </summary>
		public void WaveStart()
		{
				b_inWave = true;
				b_testTimeToWaveAvance = true;
				f_currentTimeToStartAvanceInWave = f_timeToStartAvanceInWave;
				b_authorizeWaveMovement = false;

				if(enum_currentState == CURRENT_STATE.BROKEN)
				{
						audioClipP_startFail.PlaySoundSFX(audioS_source);
				}
		}

		/// <summary>
		/// Clears the wave timers and the StopAvance lock, then drives off with NormalMovement; a
		/// broken truck plays the start sound first.
		/// </summary>
		public void WaveEnd()
		{
				b_inWave = false;
				iTween.Stop(gameObject);
				b_testTimeToWaveAvance = false;
				b_authorizeWaveMovement = false;

				if(enum_currentState == CURRENT_STATE.BROKEN)
				{
						audioClipP_start.PlaySoundSFX(audioS_source);
				}

				b_lockedMovement = false;
				NormalMovement();
		}

		/// <summary>
		/// Only marks the flag; it takes effect at the next BrokenEnd.
		/// </summary>
		public void EndEvent()
		{
				b_endEvent = true;
		}

		/// <summary>
		/// Leaves any wave, makes TruckHit drop players instead of hitting them, and drives at
		/// f_berserkVelocity with GameOver at the end of the tween.
		/// </summary>
		public void BerserkMode()
		{
				b_inWave = false;
				iTween.Stop(gameObject);
				b_testTimeToWaveAvance = false;
				b_authorizeWaveMovement = false;

				audioClipP_finalHorn.PlaySoundSFX(audioS_source);

				b_lockedMovement = false;
				b_berserk = true;
				truckHit_truckHit.SetAutoPlayerKill(true);

				NormalMovement();

		}

		/// <summary>
		/// One wave step: sets GO_RIGHT, enables the hit collider, and plays a random horn and the
		/// driving clip. Unless lockedPosition is set, it tweens f_waveDisplacement further right
		/// (x 3 with displacement 2 ends at 5), finishing in Stay.
		/// </summary>
		public void WaveMovement(bool lockedPosition)
		{
				enum_currentState = CURRENT_STATE.GO_RIGHT;

				iTween.Stop(gameObject);

				particle_smoke.enableEmission = false;

				if(!lockedPosition)
				{
						Vector3 v3_endPosition = new Vector3(transform.position.x + f_waveDisplacement, transform.position.y, transform.position.z);

						Hashtable hash = new Hashtable();

						hash.Add("easeType", iTween.EaseType.easeInOutQuad);

						hash.Add("position", v3_endPosition);
						hash.Add("speed", f_waveVelocity);

						hash.Add("oncomplete", "Stay");
						hash.Add("oncompletetarget", gameObject);

						iTween.MoveTo(gameObject, hash);
				}

				truckHit_truckHit.gameObject.SetActive(true);


				AudioClipPlus audioClipP_horn = AudioClipPlus.SelectAudioClip(list_horns);

				if(audioClipP_horn != null)
				{
						audioClipP_horn.PlaySoundSFX(audioS_source);
				}

				if(sprAnim_animator != null)
				{
						if(sprAnim_animator.CurrentClip != null)
						{
								if(sprAnim_animator.CurrentClip.name != str_goRightAnimation)
								{
										sprAnim_animator.Play(sprAnim_animator.GetClipByName(str_goRightAnimation));
								}
						}
						else
						{
								sprAnim_animator.Play(sprAnim_animator.GetClipByName(str_goRightAnimation));
						}
				}

				audioClipPB_engine.acp_audioClip.f_volume = f_goRightVolume;
		}

		/// <summary>
		/// Berserk tween completion; asks StageController for game over only when one is not
		/// already in action.
		/// </summary>
		public void GameOver()
		{
				if(StageController.Instance() != null && !StageController.Instance().GetGameOverInAction())
				{
						StageController.Instance().GameOver(0.1f);
				}
		}

		#endregion

		/// <summary>
		/// Tweens to 100 units right of the current x (from 12 to 112), speeding up with
		/// easeInQuad, and clears the wave timers so Update stops stepping. Outside berserk mode
		/// there is no completion callback, so the state stays GO_RIGHT when the tween ends.
		/// </summary>
		public void NormalMovement()
		{
				enum_currentState = CURRENT_STATE.GO_RIGHT;

				particle_smoke.enableEmission = false;

				iTween.Stop(gameObject);

				Vector3 v3_endPosition = new Vector3(transform.position.x + 100, transform.position.y, transform.position.z);

				Hashtable hash = new Hashtable();

				hash.Add("easeType", iTween.EaseType.easeInQuad);

				hash.Add("position", v3_endPosition);

				if(!b_berserk)
						hash.Add("speed", f_normalVelocity);
				else
				{
						hash.Add("speed", f_berserkVelocity);
						hash.Add("oncomplete", "GameOver");
						hash.Add("oncompletetarget", gameObject);
				}

				iTween.MoveTo(gameObject, hash);

				truckHit_truckHit.gameObject.SetActive(true);

				b_testTimeToWaveAvance = false;
				b_authorizeWaveMovement = false;

				if(sprAnim_animator != null)
				{
						if(sprAnim_animator.CurrentClip != null)
						{
								if(sprAnim_animator.CurrentClip.name != str_goRightAnimation)
								{
										sprAnim_animator.Play(sprAnim_animator.GetClipByName(str_goRightAnimation));
								}
						}
						else
						{
								sprAnim_animator.Play(sprAnim_animator.GetClipByName(str_goRightAnimation));
						}
				}

				audioClipPB_engine.acp_audioClip.f_volume = f_goRightVolume;
		}

		/// <summary>
		/// Locks wave steps in place and stops now; WaveEnd and BerserkMode lift the lock.
		/// </summary>
		public void StopAvance()
		{
				b_lockedMovement = true;
				Stay();
		}

		//==============
		// GETTERS
		//==============
		public CURRENT_STATE GetState()
		{
				return enum_currentState;
		}
}
