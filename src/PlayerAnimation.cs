/*
 * Drives a character's 2D Toolkit sprites from its controller's state each time UpdateAnimation is
 * called. On each call it turns the body and front-layer sprites to the facing side and blinks the
 * body during invincibility or a grounded death. It then picks one clip for the current state and
 * plays it only when AuthorizePlayAnimation allows, and finally sets render order from the ground
 * reference and places the shadow. The body animator sprAnim_anim is the main clip player;
 * sprAnim_especialFrontAnimation is an optional second layer, shown and played only in the grab
 * states with the same clip names. Clip completion reaches subscribers through
 * action_animationComplete, which Awake hooks to the body animator's completion event.
 * ForceAnimation and the Randomize methods play clips outside the per-state switch, so a later
 * UpdateAnimation replaces them whenever the state maps to a different clip that the animator
 * knows.
 */
using UnityEngine;
using System;

public class PlayerAnimation : MonoBehaviour
{
	#region attributes
	/// <summary>
	/// Sprite collection searched by GetSpriteDefinition; when left unassigned it is filled lazily
	/// from spr_player's collection on the first lookup and then kept.
	/// </summary>
	public tk2dSpriteCollectionData collectionData_myAnimatedSpriteCollection;
	public tk2dSpriteAnimator sprAnim_anim;//The animator to play the animations.
	/// <summary>
	/// Optional second animator used as a front layer; it is active only in the grab states, gets
	/// the same clip names as the body there, and is turned with the body by
	/// CheckPlayerOrientation.
	/// </summary>
	public tk2dSpriteAnimator sprAnim_especialFrontAnimation;
	public StopAnimations stopAnim_anim;
	public StopAnimations stopAnim_especialFrontAnimation;
	/// <summary>
	/// Body sprite; its color alpha carries both blink effects and its transform is rotated and
	/// shifted to face left or right.
	/// </summary>
	public tk2dSprite spr_player;
	public tk2dSprite spr_shadow;
	public tk2dSpriteAnimator sprAnim_sphere;
	/// <summary>
	/// Source of every state query made each update; the sorting and shadow part of UpdateAnimation
	/// reads it outside the null-guarded block, so it has to be assigned before UpdateAnimation
	/// runs.
	/// </summary>
	public PlayerController controller_player;
	/// <summary>
	/// Read only in the WALK and RUN cases, and only when controller_player.IsEnemy() is true, to
	/// pick the backwards-walk clip.
	/// </summary>
	public Enemy enemy_enemy;

	public float f_sortingLayerStartPositionBase = 0.05f; //The start base position to subtract for the sorting layer order.
	/// <summary>
	/// Also subtracted from the captor's ground y while this character is captured, e.g. captor y
	/// 1.20 with step 0.01 gives a reference of 1.19.
	/// </summary>
	public float f_sortingLayerSteps = 0.01f;//The steps to change the sorting layer order.

	/// <summary>
	/// Local x the body moves to when it faces left (Y rotation 180); facing right always puts it
	/// back at x 0. OnDrawGizmos also draws this length.
	/// </summary>
	public float f_flipBase = 0;

	#region invincibility time
	/// <summary>
	/// Seconds each visible or hidden phase lasts while the controller reports invincibility.
	/// </summary>
	public float f_invincibilityBlinkTime = 0.2f;
	/// <summary>
	/// Countdown for the current blink phase; it starts at 0, so the first invincible update
	/// switches phase at once.
	/// </summary>
	private float f_currentInvincibilityBlinkTime;
	#endregion

	public bool b_startLookingRight = true;

	/// <summary>
	/// Phase to apply at the next blink switch; shared by the invincibility blink and the death
	/// blink, so moving from one to the other continues from the phase left behind.
	/// </summary>
	private bool b_showOn = true;

	/// <summary>
	/// Body transform scale multiplied per axis by the sprite's own scale; stays zero until
	/// UpdateAnimation first runs with a body sprite.
	/// </summary>
	private Vector3 v3_scaleFactorFromPlayer = Vector3.zero;


	/// <summary>
	/// Completion callback, raised with the body animator and its current clip both from the
	/// animator's completion event and from CheckEndAnimation.
	/// </summary>
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> action_animationComplete;
	#endregion

	#region methods
	/// <summary>
	/// Sets the starting facing through FlipX on the body and front sprites, then subscribes
	/// AnimationCompleted to the body animator; sprAnim_anim has to be assigned here, as it is
	/// dereferenced without a check.
	/// </summary>
	void Awake()
	{
		if( spr_player != null )
		{
			spr_player.FlipX = !b_startLookingRight;
		}

		if( sprAnim_especialFrontAnimation != null )
		{
			sprAnim_especialFrontAnimation.Sprite.FlipX = !b_startLookingRight;
		}

		sprAnim_anim.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>( AnimationCompleted );
	}

	/// <summary>
	/// Forwards the body animator's completion to action_animationComplete. It passes sprAnim_anim
	/// and its CurrentClip rather than the incoming arguments; Awake subscribes it to sprAnim_anim,
	/// so from that subscription both refer to the same animator.
	/// </summary>
	public void AnimationCompleted (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		// With no subscriber registered the event is simply dropped.
		if( action_animationComplete != null )
		{
			action_animationComplete.Invoke( sprAnim_anim, sprAnim_anim.CurrentClip );
		}
	}

	/// <summary>
	/// Returns the value cached by the last UpdateAnimation, not a fresh computation, so it can lag
	/// one update behind a scale change.
	/// </summary>
	public Vector3 GetScaleFactorFromPlayer()
	{
		return v3_scaleFactorFromPlayer;
	}

	public float GetFlipXBase()
	{
		return f_flipBase;
	}

	public tk2dSpriteAnimator GetAnimator()
	{
		return sprAnim_anim;
	}

	public tk2dSprite GetPlayerSprite()
	{
		return spr_player;
	}

	public tk2dSpriteAnimator GetSpecialSphere()
	{
		return sprAnim_sphere;
	}

	/// <summary>
	/// Looks up a sprite definition by name in the collection field, first copying
	/// spr_player.Collection into that field if it is empty; returns null when neither the field
	/// nor spr_player is set, otherwise whatever the collection returns for the name.
	/// </summary>
	public tk2dSpriteDefinition GetSpriteDefinition( string name )
	{
		tk2dSpriteDefinition spriteDefinition = null;
		if( collectionData_myAnimatedSpriteCollection == null && spr_player != null )
		{
			collectionData_myAnimatedSpriteCollection = spr_player.Collection;
		}

		if( collectionData_myAnimatedSpriteCollection != null )
		{
			spriteDefinition = collectionData_myAnimatedSpriteCollection.GetSpriteDefinition( name );
		}
		return spriteDefinition;
	}

	/// <summary>
	/// Turns the body, and the front layer when present, by Y rotation: 0 when
	/// controller_player.PlayerLookingToRight() is true, 180 otherwise, keeping the X and Z Euler
	/// angles. Does nothing unless both controller and body sprite are set. UpdateAnimation calls
	/// it every update, so facing follows the controller each frame.
	/// </summary>
	public void CheckPlayerOrientation()
	{
		if( controller_player != null && spr_player != null )
		{
			if( controller_player.PlayerLookingToRight() )
			{
				{
					float fYAngle = 0;
					spr_player.gameObject.transform.localRotation = Quaternion.Euler( 
					                                                                 spr_player.gameObject.transform.localRotation.eulerAngles.x, 
					                                                                 fYAngle, 
					                                                                 spr_player.gameObject.transform.localRotation.eulerAngles.z );

					spr_player.gameObject.transform.localPosition = new Vector3( 0, 
					                                                            spr_player.gameObject.transform.localPosition.y, 
					                                                            spr_player.gameObject.transform.localPosition.z );

					if( sprAnim_especialFrontAnimation != null )
					{
						sprAnim_especialFrontAnimation.gameObject.transform.localRotation = Quaternion.Euler( 
						                                                                                     sprAnim_especialFrontAnimation.gameObject.transform.localRotation.eulerAngles.x, 
						                                                                                     fYAngle, 
						                                                                                     sprAnim_especialFrontAnimation.gameObject.transform.localRotation.eulerAngles.z );

						sprAnim_especialFrontAnimation.gameObject.transform.localPosition = new Vector3( 0, 
						                                                                                sprAnim_especialFrontAnimation.gameObject.transform.localPosition.y, 
						                                                                                sprAnim_especialFrontAnimation.gameObject.transform.localPosition.z );
					}
				}
			}
			else
			{
				{
					float fYAngle = 180;
					spr_player.gameObject.transform.localRotation = Quaternion.Euler( 
					                                                                 spr_player.gameObject.transform.localRotation.eulerAngles.x, 
					                                                                 fYAngle, 
					                                                                 spr_player.gameObject.transform.localRotation.eulerAngles.z );

					// With f_flipBase 0.3 the body sits at local x 0.3 while facing left and at x
					// 0 while facing right; y and z are untouched.
					spr_player.gameObject.transform.localPosition = new Vector3( f_flipBase, 
					                                                            spr_player.gameObject.transform.localPosition.y, 
					                                                            spr_player.gameObject.transform.localPosition.z );

					if( sprAnim_especialFrontAnimation != null )
					{
						sprAnim_especialFrontAnimation.gameObject.transform.localRotation = Quaternion.Euler( 
						                                                                                     sprAnim_especialFrontAnimation.gameObject.transform.localRotation.eulerAngles.x, 
						                                                                                     fYAngle, 
						                                                                                     sprAnim_especialFrontAnimation.gameObject.transform.localRotation.eulerAngles.z );

						// Unlike the body, the front layer stays at local x 0 in both directions;
						// only its rotation changes.
						sprAnim_especialFrontAnimation.gameObject.transform.localPosition = new Vector3( 0, 
						                                                                                sprAnim_especialFrontAnimation.gameObject.transform.localPosition.y, 
						                                                                                sprAnim_especialFrontAnimation.gameObject.transform.localPosition.z );
					}
				}
			}
		}
	}

	/// <summary>
	/// Plays a clip on the body animator under the unlocked rule: a different clip the animator
	/// knows starts at once, the same clip restarts only when its frame index is out of range, and
	/// an unknown name plays nothing.
	/// </summary>
	public void ForceAnimation( string animationName )
	{
		if( sprAnim_anim != null &&
		    AuthorizePlayAnimation( sprAnim_anim, animationName, false ) )
		{
			sprAnim_anim.Play( sprAnim_anim.GetClipByName( animationName ) );
		}
	}

	/// <summary>
	/// Restores full opacity; the next UpdateAnimation may hide the body again if the controller is
	/// still invincible or dead on the ground.
	/// </summary>
	public void ForceVisible()
	{
		if( spr_player != null )
		{
			spr_player.color = new Color( 1, 1, 1, 1 );
		}
	}
	
	/// <summary>
	/// Runs the per-update pipeline in order: cache scale, face, blink, pick and play clips, then
	/// set render order and place the shadow. The clip logic needs body sprite, controller and
	/// animator; the sorting part after it runs regardless.
	/// </summary>
	public void UpdateAnimation()
	{
		if( spr_player != null )
		{
			// E.g. a local scale of (2, 2, 1) and a sprite scale of (0.5, 1, 1) give (1, 2, 1).
			v3_scaleFactorFromPlayer = new Vector3( spr_player.gameObject.transform.localScale.x * spr_player.scale.x,
			                                       spr_player.gameObject.transform.localScale.y * spr_player.scale.y,
			                                       spr_player.gameObject.transform.localScale.z * spr_player.scale.z );
		}

		if( spr_player != null && controller_player != null && sprAnim_anim != null )
		{
			CheckPlayerOrientation();

			#region take damage feedback
			// Invincibility is tested first, so an invincible character blinks on the timer even
			// if the controller also reports it dead.
			if( controller_player.GetPlayerInInvincibilityTime() )
			{
				// The phase counts down by frame time and switches on the first update where it is
				// at or below 0, so with 0.2 each phase lasts a little over 0.2 s.
				if( f_currentInvincibilityBlinkTime > 0 )
				{
					f_currentInvincibilityBlinkTime -= Time.deltaTime;
				}
				else
				{
					// Trace from the start: timer 0, so it is reset to 0.2, alpha set to 1 and
					// b_showOn becomes false; about 0.2 s later alpha goes to 0 and b_showOn
					// becomes true again.
					f_currentInvincibilityBlinkTime = f_invincibilityBlinkTime;
					if( b_showOn )
					{
						spr_player.color = new Color( 1, 1, 1, 1 );
					}
					else
					{
						spr_player.color = new Color( 1, 1, 1, 0 );
					}

					b_showOn = !b_showOn;
				}
			}
			else if( controller_player.GetPlayerDead() && !controller_player.InAir() )
			{
				// Dead on the ground: alpha toggles on every update with no timer, so the blink
				// rate follows the frame rate.
				if( b_showOn )
				{
					spr_player.color = new Color( 1, 1, 1, 1 );
				}
				else
				{
					spr_player.color = new Color( 1, 1, 1, 0 );
				}
				
				b_showOn = !b_showOn;
			}
			else
			{
				// Any other condition shows the body fully opaque, which also ends a blink left on
				// its hidden phase.
				spr_player.color = new Color( 1, 1, 1, 1 );
			}
			#endregion

			#region other player animations
			//if the top animation should be played too
			if( controller_player.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB_FIRST ||
			   controller_player.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB ||
			   controller_player.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB_ATTACK ||
			   controller_player.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB_THROW ||
			   controller_player.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB_RELEASE )
			{
				// The front layer is visible only in the five grab states; every other state
				// deactivates it on each update.
				if( sprAnim_especialFrontAnimation != null )
				{
					sprAnim_especialFrontAnimation.gameObject.SetActive( true );
				}
			}
			else
			{
				if( sprAnim_especialFrontAnimation != null )
				{
					sprAnim_especialFrontAnimation.gameObject.SetActive( false );
				}
			}

			// Each case names one clip and plays it only when AuthorizePlayAnimation agrees.
			// Passing true locks a clip that has run past its frames so it is not restarted; false
			// lets it restart. Names the animator lacks are skipped, not played.
			switch( controller_player.GetPlayerState() )
			{
				case PlayerController.PLAYER_STATES.IDLE:
				{
					// Priority: ground recovery beats jump preparation, which beats idle.
					if( controller_player.InGroundRecovery() )
					{
						//ground recovery anim
						if( AuthorizePlayAnimation( sprAnim_anim, 
						                           controller_player.info_basicAnimations.str_groundRecovery,
						                           false ) )
						{
							sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_groundRecovery ) );
						}
					}
					else if( controller_player.InPreparationToJump() )
					{
						//prepare to jump anim
						if( AuthorizePlayAnimation( sprAnim_anim, 
						                           controller_player.info_basicAnimations.str_prepareToJumpAnimation,
						                           false ) )
						{
							sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_prepareToJumpAnimation ) );
						}
					}
					else
					{
						//idle anim
						if( AuthorizePlayAnimation( sprAnim_anim, 
						                           controller_player.info_basicAnimations.str_idleAnimation,
						                           false ) )
						{
							sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_idleAnimation ) );
						}
					}
				}
				break;
				
				case PlayerController.PLAYER_STATES.WALK:
				{
					// An enemy chooses between backwards and forward walk from
					// enemy_enemy.InWalkBack; the jump-preparation branch is reached only when
					// this test fails, so an enemy preparing to jump keeps a walk clip.
					if( enemy_enemy != null && controller_player.IsEnemy() )
					{
						if( enemy_enemy.InWalkBack )
						{
							//walk backwards anim
							if( AuthorizePlayAnimation( sprAnim_anim, 
						                           controller_player.info_basicAnimations.str_walkBackwardsAnimation,
						                           false ) )
							{
								sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_walkBackwardsAnimation ) );
							}
						}
						else
						{
							//walk anim
							if( AuthorizePlayAnimation( sprAnim_anim, 
						                           controller_player.info_basicAnimations.str_walkAnimation,
						                           false ) )
							{
								sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_walkAnimation ) );
							}
						}
					}
					else if( controller_player.InPreparationToJump() )
					{
						//prepare to jump anim
						if( AuthorizePlayAnimation( sprAnim_anim, 
						                           controller_player.info_basicAnimations.str_prepareToJumpAnimation,
						                           false ) )
						{
							sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_prepareToJumpAnimation ) );
						}
					}
					else
					{
						if( AuthorizePlayAnimation( sprAnim_anim, 
						                           controller_player.info_basicAnimations.str_walkAnimation,
						                           false ) )
						{
							sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_walkAnimation ) );
						}
					}
				}
				break;
				
				case PlayerController.PLAYER_STATES.RUN:
				{
					if( enemy_enemy != null && controller_player.IsEnemy() )
					{
						// An enemy's InDodge reuses the backwards-walk clip; there is no separate
						// dodge clip here.
						if( enemy_enemy.InDodge )
						{
							//walk backwards anim
							if( AuthorizePlayAnimation( sprAnim_anim, 
						                           controller_player.info_basicAnimations.str_walkBackwardsAnimation,
						                           false ) )
							{
								sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_walkBackwardsAnimation ) );
							}
						}
						else
						{
							//run
							if( AuthorizePlayAnimation( sprAnim_anim, 
						                           controller_player.info_basicAnimations.str_runAnimation,
						                           false ) )
							{
								sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_runAnimation ) );
							}
						}
					}
					else
					{
						//run
						if( AuthorizePlayAnimation( sprAnim_anim, 
						                           controller_player.info_basicAnimations.str_runAnimation,
						                           false ) )
						{
							sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_runAnimation ) );
						}
					}
				}
				break;
				
				case PlayerController.PLAYER_STATES.JUMP:
				{
					// Airborne and takeoff clips are both locked, so each holds on its end state
					// instead of looping back while the state lasts.
					if( controller_player.InAirborne() )
					{
						//airborne anim
						if( AuthorizePlayAnimation( sprAnim_anim, 
						                           controller_player.info_basicAnimations.str_jumpAirborneAnimation,
						                           true ) )
						{
							sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_jumpAirborneAnimation ) );
						}
					}
					else
					{
						//anim takeoff
						if( AuthorizePlayAnimation( sprAnim_anim, 
						                           controller_player.info_basicAnimations.str_jumpAnimation,
						                           true ) )
						{
							sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_jumpAnimation ) );
						}
					}
				}
				break;
				
				case PlayerController.PLAYER_STATES.JUMP_ATTACK:
				{
					// The jump attack always uses the fixed jump-attack entry, while ATTACK and
					// GRAB_THROW take the name from GetLastAttackInfo, so their clip follows
					// whichever attack the controller last recorded.
					if( AuthorizePlayAnimation( sprAnim_anim, 
					                           controller_player.info_attacks.attackInfo_jumpAttack.str_attackAnimationName,
					                           true ) )
					{
						sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_attacks.attackInfo_jumpAttack.str_attackAnimationName ) );
					}
				}
				break;
				
				case PlayerController.PLAYER_STATES.ATTACK:
				{
					// Unlocked, so the same attack clip replays once its frame index is out of
					// range while the state stays ATTACK.
					if( AuthorizePlayAnimation( sprAnim_anim, 
					                           controller_player.GetLastAttackInfo().str_attackAnimationName,
					                           false ) )
					{
						sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.GetLastAttackInfo().str_attackAnimationName ) );
					}
				}
				break;
				
				case PlayerController.PLAYER_STATES.SPECIAL_ATTACK_START:
				{
					if( AuthorizePlayAnimation( sprAnim_anim, 
					                           controller_player.info_basicAnimations.str_specialStartAnimation,
					                           false ) )
					{
						sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_specialStartAnimation ) );
					}
				}
				break;
				
				case PlayerController.PLAYER_STATES.SPECIAL_ATTACK_END:
				{
					if( AuthorizePlayAnimation( sprAnim_anim, 
					                           controller_player.info_basicAnimations.str_specialEndAnimation,
					                           false ) )
					{
						sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_specialEndAnimation ) );
					}
				}
				break;
				
				case PlayerController.PLAYER_STATES.BLOCK:
				{
					if( AuthorizePlayAnimation( sprAnim_anim, 
					                           controller_player.info_basicAnimations.str_blockAnimation,
					                           true ) )
					{
						sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_blockAnimation ) );
					}
				}
				break;
				
				case PlayerController.PLAYER_STATES.STUN:
				{
					// Priority: stun loop beats airborne stun, which beats grounded stun.
					if( controller_player.InStunLoop() )
					{
						if( AuthorizePlayAnimation( sprAnim_anim, 
						                           controller_player.info_basicAnimations.str_stunLoopAnimation,
						                           true ) )
						{
							sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_stunLoopAnimation ) );
						}
					}
					else if( controller_player.InAir() )
					{
						if( AuthorizePlayAnimation( sprAnim_anim, 
						                           controller_player.info_basicAnimations.str_stunAirAnimation,
						                           true ) )
						{
							sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_stunAirAnimation ) );
						}
					}
					else
					{
						if( AuthorizePlayAnimation( sprAnim_anim, 
						                           controller_player.info_basicAnimations.str_stunGroundAnimation,
						                           true ) )
						{
							sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_stunGroundAnimation ) );
						}
					}
				}
				break;
				
				case PlayerController.PLAYER_STATES.GRAB_FIRST:
				{
					// In grab states both animators get the same clip name but are authorised
					// separately, so one can play while the other skips a name it does not know.
					if( AuthorizePlayAnimation( sprAnim_anim, 
					                           controller_player.info_basicAnimations.str_grabFirstAnimation,
					                           true ) )
					{
						sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_grabFirstAnimation ) );
					}

					if( sprAnim_especialFrontAnimation != null )
					{
						if( AuthorizePlayAnimation( sprAnim_especialFrontAnimation, 
						                           controller_player.info_basicAnimations.str_grabFirstAnimation,
						                           true ) )
						{
							sprAnim_especialFrontAnimation.Play( sprAnim_especialFrontAnimation.GetClipByName( controller_player.info_basicAnimations.str_grabFirstAnimation ) );
						}
					}
				}
				break;
				
				case PlayerController.PLAYER_STATES.GRAB:
				{
					if( AuthorizePlayAnimation( sprAnim_anim, 
					                           controller_player.info_basicAnimations.str_grabAnimation,
					                           true ) )
					{
						sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_grabAnimation ) );
					}

					if( sprAnim_especialFrontAnimation != null )
					{
						if( AuthorizePlayAnimation( sprAnim_especialFrontAnimation, 
						                           controller_player.info_basicAnimations.str_grabAnimation,
						                           true ) )
						{
							sprAnim_especialFrontAnimation.Play( sprAnim_especialFrontAnimation.GetClipByName( controller_player.info_basicAnimations.str_grabAnimation ) );
						}
					}
				}
				break;
				
				case PlayerController.PLAYER_STATES.GRAB_ATTACK:
				{
					if( AuthorizePlayAnimation( sprAnim_anim, 
					                           controller_player.info_attacks.attackInfo_grabNormal.str_attackAnimationName,
					                           false ) )
					{
						sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_attacks.attackInfo_grabNormal.str_attackAnimationName ) );
					}

					if( sprAnim_especialFrontAnimation != null )
					{
						if( AuthorizePlayAnimation( sprAnim_especialFrontAnimation, 
						                           controller_player.info_attacks.attackInfo_grabNormal.str_attackAnimationName,
						                           false ) )
						{
							sprAnim_especialFrontAnimation.Play( sprAnim_especialFrontAnimation.GetClipByName( controller_player.info_attacks.attackInfo_grabNormal.str_attackAnimationName ) );
						}
					}
				}
				break;
				
				case PlayerController.PLAYER_STATES.GRAB_THROW:
				{
					if( AuthorizePlayAnimation( sprAnim_anim, 
					                           controller_player.GetLastAttackInfo().str_attackAnimationName,
					                           false ) )
					{
						sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.GetLastAttackInfo().str_attackAnimationName ) );
					}

					if( sprAnim_especialFrontAnimation != null )
					{
						if( AuthorizePlayAnimation( sprAnim_especialFrontAnimation, 
						                           controller_player.GetLastAttackInfo().str_attackAnimationName,
						                           false ) )
						{
							sprAnim_especialFrontAnimation.Play( sprAnim_especialFrontAnimation.GetClipByName( controller_player.GetLastAttackInfo().str_attackAnimationName ) );
						}
					}
				}
				break;
				
				case PlayerController.PLAYER_STATES.GRAB_RELEASE:
				{
					if( AuthorizePlayAnimation( sprAnim_anim, 
					                           controller_player.info_basicAnimations.str_grabReleaseAnimation,
					                           false ) )
					{
						sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_grabReleaseAnimation ) );
					}

					if( sprAnim_especialFrontAnimation != null )
					{
						if( AuthorizePlayAnimation( sprAnim_especialFrontAnimation, 
						                           controller_player.info_basicAnimations.str_grabReleaseAnimation,
						                           false ) )
						{
							sprAnim_especialFrontAnimation.Play( sprAnim_especialFrontAnimation.GetClipByName( controller_player.info_basicAnimations.str_grabReleaseAnimation ) );
						}
					}
				}
				break;
				
				case PlayerController.PLAYER_STATES.CAPTURED:
				{
					if( AuthorizePlayAnimation( sprAnim_anim, 
					                           controller_player.info_basicAnimations.str_capturedAnimation,
					                           true ) )
					{
						sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_capturedAnimation ) );
					}
				}
				break;
				
				case PlayerController.PLAYER_STATES.CAPTURED_HIT:
				{
					if( AuthorizePlayAnimation( sprAnim_anim, 
					                           controller_player.info_basicAnimations.str_capturedHitAnimation,
					                           false ) )
					{
						sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_capturedHitAnimation ) );
					}
				}
				break;
				
				case PlayerController.PLAYER_STATES.CAPTURED_THROW:
				{
					// HORIZONTAL and VERTICAL get their own clips; any other captured position
					// falls back to the plain captured clip.
					if( controller_player.GetCapturedPosition() == PlayerController.CAPTURED_POSITION.HORIZONTAL )
					{
						if( AuthorizePlayAnimation( sprAnim_anim, 
						                           controller_player.info_basicAnimations.str_capturedHorizontalAnimation,
						                           true ) )
						{
							sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_capturedHorizontalAnimation ) );
						}
					}
					else if( controller_player.GetCapturedPosition() == PlayerController.CAPTURED_POSITION.VERTICAL )
					{
						if( AuthorizePlayAnimation( sprAnim_anim, 
						                           controller_player.info_basicAnimations.str_capturedVerticalAnimation,
						                           true ) )
						{
							sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_capturedVerticalAnimation ) );
						}
					}
					else
					{
						if( AuthorizePlayAnimation( sprAnim_anim, 
						                           controller_player.info_basicAnimations.str_capturedAnimation,
						                           true ) )
						{
							sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_capturedAnimation ) );
						}
					}
				}
				break;
				
				case PlayerController.PLAYER_STATES.GET_ITEM:
				{
					if( AuthorizePlayAnimation( sprAnim_anim, 
					                           controller_player.info_basicAnimations.str_getItemAnimation,
					                           true ) )
					{
						sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_getItemAnimation ) );
					}
				}
				break;

				case PlayerController.PLAYER_STATES.DEAD:
				{
					// Death picks an air or ground clip; both are locked, so the last pose is held
					// rather than replayed.
					if( controller_player.InAir() )
					{
						if( AuthorizePlayAnimation( sprAnim_anim, 
						                           controller_player.info_basicAnimations.str_deadAir,
						                           true ) )
						{
							sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_deadAir ) );
						}
					}
					else
					{
						if( AuthorizePlayAnimation( sprAnim_anim, 
						                           controller_player.info_basicAnimations.str_deadGround,
						                           true ) )
						{
							sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.str_deadGround ) );
						}
					}
				}
				break;
				
				// NONE plays nothing, leaving whatever clip the animator already has.
				case PlayerController.PLAYER_STATES.NONE:
				{
				}
				break;
			}
			#endregion
		}

		// Render order normally follows this character's own ground y.
		float fYRefForOrder = controller_player.GetGroundReference().y;
		if( controller_player.GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED ||
		   controller_player.GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED_HIT ||
		   controller_player.GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED_THROW )
		{
			// While captured, the captor's ground reference one step lower is used instead, e.g.
			// 1.20 - 0.01 = 1.19.
			if( controller_player.GetBadPlayer() != null )
			{
				fYRefForOrder = controller_player.GetBadPlayer().GetGroundReference().y - f_sortingLayerSteps; //this will fix in a litle bit the troubles in the render order to the grabbing player
			}
		}

		GlobalUtils.CalculateOrderInLayer( spr_player, 
		                                  fYRefForOrder, 
		                                  f_sortingLayerStartPositionBase, 
		                                  f_sortingLayerSteps, 
		                                  2, 
		                                  0, 
		                                  true );

		if( sprAnim_especialFrontAnimation != null )
		{
			// The front layer gets the same reference and step values as the body, differing only
			// in the sixth argument: -5 here, 0 for the body.
			GlobalUtils.CalculateOrderInLayer( sprAnim_especialFrontAnimation.Sprite, 
			                                  fYRefForOrder, 
			                                  f_sortingLayerStartPositionBase, 
			                                  f_sortingLayerSteps, 
			                                  2, 
			                                  -5, 
			                                  true );
		}

		//shadow
		if( spr_shadow != null )
		{
			// The shadow sits on the ground reference, 0.03 lower in y; its world rotation is
			// reset so facing changes never turn it, and sorting order -200 keeps it in a fixed
			// low slot.
			spr_shadow.transform.position = new Vector3( controller_player.GetGroundReference().x,
			                                            controller_player.GetGroundReference().y - 0.03f,
			                                            controller_player.GetGroundReference().z );

			spr_shadow.transform.rotation = Quaternion.Euler( 0, 0, 0 );
			spr_shadow.SortingOrder = -200;
		}
	}
	
	/// <summary>
	/// Plays one clip from the damage list directly, bypassing AuthorizePlayAnimation. An empty
	/// list plays nothing and a single entry skips the random draw. The seed is milliseconds since
	/// startup, so calls within the same millisecond pick the same index.
	/// </summary>
	public void RandomizeReceiveDamageAnimation()
	{
		//random to select the animation
		System.Random random = new System.Random( (int)(Time.realtimeSinceStartup * 1000) );
		if( controller_player.info_basicAnimations.list_receiveDamageAnimations.Count > 1 )
		{
			// Next's upper bound is exclusive, so with 3 clips the index is 0, 1 or 2.
			int iIndex = random.Next( 0, controller_player.info_basicAnimations.list_receiveDamageAnimations.Count );
			sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.list_receiveDamageAnimations[ iIndex ] ) );
		}
		else if( controller_player.info_basicAnimations.list_receiveDamageAnimations.Count == 1 )
		{
			sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.list_receiveDamageAnimations[0] ) );
		}
	}
	
	/// <summary>
	/// Same selection as RandomizeReceiveDamageAnimation, applied to the stun-recovery list: empty
	/// plays nothing, one entry plays directly, more are picked with a millisecond seed.
	/// </summary>
	public void RandomizeStunRecoveryAnimation()
	{
		//random to select the animation
		System.Random random = new System.Random( (int)(Time.realtimeSinceStartup * 1000) );
		if( controller_player.info_basicAnimations.list_stunRecoveryAnimations.Count > 1 )
		{
			int iIndex = random.Next( 0, controller_player.info_basicAnimations.list_stunRecoveryAnimations.Count );
			sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.list_stunRecoveryAnimations[ iIndex ] ) );
		}
		else if( controller_player.info_basicAnimations.list_stunRecoveryAnimations.Count == 1 )
		{
			sprAnim_anim.Play( sprAnim_anim.GetClipByName( controller_player.info_basicAnimations.list_stunRecoveryAnimations[0] ) );
		}
	}

	/// <summary>
	/// Raises action_animationComplete when the body animator's current frame is the clip's last
	/// frame; each call made while that frame shows raises it again.
	/// </summary>
	private void CheckEndAnimation()
	{
		if( sprAnim_anim != null )
		{
			// An out-of-range frame index returns early, so the frame lookup below cannot index
			// past the array.
			if( sprAnim_anim.CurrentFrame < 0 || sprAnim_anim.CurrentFrame >= sprAnim_anim.CurrentClip.frames.Length )
			{
				return;
			}

			if( sprAnim_anim.CurrentClip.GetFrame( sprAnim_anim.CurrentFrame ).Equals( sprAnim_anim.CurrentClip.frames[sprAnim_anim.CurrentClip.frames.Length - 1] ) )
			{
				if( action_animationComplete != null )
				{
					action_animationComplete.Invoke( sprAnim_anim, sprAnim_anim.CurrentClip );
				}
			}
		}
	}

	/// <summary>
	/// Editor gizmo: a green line from this object along world x, f_flipBase long, to show the size
	/// of the left-facing offset; the previous gizmo color is restored afterwards.
	/// </summary>
	void OnDrawGizmos()
	{
		Color prevColor = Gizmos.color;
		Gizmos.color = Color.green;
		Gizmos.DrawLine( transform.position, new Vector3( transform.position.x + f_flipBase, transform.position.y, transform.position.z ) );
		Gizmos.color = prevColor;
	}
	
	/// <summary>
	/// Decides whether a Play call may go ahead. No current clip, or a different current clip: true
	/// only if the animator knows the name. Same clip: true only when its frame index is outside
	/// [0, Length) and the clip is not locked.
	/// </summary>
	public static bool AuthorizePlayAnimation( tk2dSpriteAnimator animator, string animationName, bool lockedAnimation = false )
	{
		bool bPlayAnim = false;

		// Before any clip has played, any known name is accepted.
		if( animator.CurrentClip != null )
		{
			//the animation is the same
			bool bSame = animator.CurrentClip.name == animationName ? true : false;

			//check current frame
			if( bSame )
			{
				bPlayAnim = false;
				// E.g. an 8-frame clip at frame 3 gives false either way, so a running clip is
				// never restarted from here; at frame 8 it gives true unlocked and false locked.
				if( animator.CurrentFrame < 0 || animator.CurrentFrame >= animator.CurrentClip.frames.Length )
				{
					if( !lockedAnimation )
					{
						bPlayAnim = true;
					}
				}
			}
			else if( animator.GetClipIdByName( animationName ) != -1 )
			{
				//ok play animation
				bPlayAnim = true;
			}
		}
		else if( animator.GetClipIdByName( animationName ) != -1 )
		{
			bPlayAnim = true;
		}

		return bPlayAnim;
	}
	#endregion
}
