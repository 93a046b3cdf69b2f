/*
 * Turns one AI fighter's view of its target into virtual button presses, picking between a blitz
 * run-and-punch, a change-side pass that crosses behind the target, and a plain punch or kick.
 * SelectNormalAttack rolls the plan into two flags, and the per-frame update rerolls it after
 * facing flips, finished attacks, stays and knockouts. Stay and dodge timers persist between
 * calls, so the order of steps matters: clear inputs, handle death, take the offset to the target,
 * count down the stay, roll a dodge, then run one behaviour branch.
 */
using UnityEngine;

public class AllejoEnemy : Enemy
{
	//Settings para la maquina de estados finitos
	[Range(0,100)]public int i_blitzAttackChance;
	[Range(0,100)]public int i_changeSideChance;
	[Range(0,100)]public int i_normalAttackChance;
	[Range(0,100)]public int i_blitzAttackChanceInDodge;
	[Range(0,100)]public int i_changeSideChanceInDodge;
	[Range(0,100)]public int i_normalAttackChanceInDodge;
	[Range(0,100)]public int i_dodgeChance;

	//Variables para ataques normales
	private bool b_makeAttack;
	/// <summary>
	/// Both are set at the end of each normal-attack frame: whether a hit was pressed, and whether
	/// the target was out of reach. The next frame reads both.
	/// </summary>
	private bool b_enableMovement;

	//Variables para control de estado ataque
	private float f_currentStayTime;
	private float f_currentDodgeTime;
	private bool b_lastStateIsAttack;
	/// <summary>
	/// Cleared by a blitz punch or by any facing flip, and restored only after backing off to
	/// f_initialDistanceToExecuteNextBlitzAttack, so each blitz hit needs a new run-up.
	/// </summary>
	private bool b_authorizeNextAttack = true;
	private bool b_makeBlitzAttack;
	private bool b_makeChangeSideAttack;

	//Variables para ataque
	private bool b_punchAttack;
	/// <summary>
	/// The normal branch of SelectNormalAttack sets exactly one of these. Blitz and change-side
	/// picks leave the last pair in place.
	/// </summary>
	private bool b_kickAttack;

	//Variables para movimiento en X
	private bool b_sideChanged;

	//Variables para movimiento en Y
	private bool b_rightIsLastDirection = true;

	/// <summary>
	/// Stays false until the current dodge has rolled b_upDodge, and is cleared wherever a new
	/// dodge may start.
	/// </summary>
	private bool b_lockedDodge = false;
	private bool b_upDodge;

	//Offsets en Y
	public float f_attackLaneMargin = 0.1f;
	
	//Distancia en X
	public float f_initialDistanceToExecuteNextBlitzAttack = 2.3f;
	/// <summary>
	/// Blitz runs inside f_blitzRunDistance and punches inside f_blitzAttackDistance while running.
	/// It then backs off to the initial distance before the next run.
	/// </summary>
	public float f_blitzRunDistance = 2.0f;
	public float f_blitzAttackDistance = 0.3f;
	public float f_distanceAfterChangeSide = 1.0f;
	public float f_verticalDistanceInChangeSide = 0.5f;
	public float f_distanceToStartVerticalMove = 0.7f;
	public float f_distanceToStartVerticalMoveAfterChangeSide = 0.3f;
	/// <summary>
	/// Normal attacks start inside the min distance and continue out to the max.
	/// </summary>
	public float f_maxNormalAttackDistance = 0.4f;
	public float f_minNormalAttackDistance = 0.3f;

	#region Unity
	/// <summary>
	/// The first plan is rolled with all three options open.
	/// </summary>
	void Start()
	{
		SelectNormalAttack(true, true, true);
	}
	#endregion


	#region Normal_Attack
	//Selección random de tipo de ataque
	private void SelectNormalAttack(bool enableNormal, bool enableBlitz, bool enableChangeSide)
	{
			// Clears both plan flags and spreads the weight of disabled options evenly over the
			// enabled ones by integer division. It then rolls 0..99: the blitz range comes first,
			// change-side next, and the rest gives a punch or kick.
			b_makeBlitzAttack = false;
			b_makeChangeSideAttack = false;
			int bchance = i_blitzAttackChance;
			int cchance = i_changeSideChance;
			int nchance = i_normalAttackChance;
			// Only the points of disabled options are collected here. enabledOptions counts how many options
			// stay enabled.
			int exceeding = 0;
			int enabledOptions = 3;

			if(!enableNormal)
			{
				exceeding += nchance;
				enabledOptions--;
				nchance = -1;
			}

			if(!enableBlitz)
			{
				exceeding += bchance;
				enabledOptions--;
				bchance = -1;
			}

			if(!enableChangeSide)
			{
				exceeding += cchance;
				enabledOptions--;
				cchance = -1;
			}

			// Example: blitz 30, change 30, normal 40 with blitz disabled. The 30 points split
			// over 2 options add 15 each, so rolls 0..44 pick change-side and 45..99 pick normal.
			// Division remainders are dropped.
			if(exceeding > 0 && enabledOptions > 0)
			{
				if(nchance >= 0)
					nchance += exceeding / enabledOptions;
				if(bchance >= 0)
					bchance += exceeding / enabledOptions;
				if(cchance >= 0)
					cchance += exceeding / enabledOptions;
			}

			// Disabled options hold -1, so no roll lands in them. Mathf.Max stops a disabled blitz
			// from lowering the change-side bound.
			int random = UnityEngine.Random.Range(0,100);
			if(random < bchance)
			{
				b_makeBlitzAttack = true;
			}
			else if(random < Mathf.Max(bchance, 0) + cchance)
			{
				b_makeChangeSideAttack = true;
			}
			else
			{
				// An even roll punches and an odd roll kicks.
				random = UnityEngine.Random.Range(0,100);
				b_punchAttack = false;
				b_kickAttack = false;
				if(random % 2 == 0)
				{
					b_punchAttack = true;
				} 
				else
				{
					b_kickAttack = true;
				}
			}
	}
	#endregion

	/// <summary>
	/// Rebuilds every button from scratch on each call and steps the stay and dodge timers by one
	/// frame time.
	/// </summary>
	protected override void NoUserUpdateInput()
	{
		// While idle, every f_baseTimeToChangeAction seconds this restores dodging and rerolls the
		// plan without blitz.
		if(GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.IDLE)
		{
			f_currentTimeToChangeAction += GlobalUtils.GetFrameTime();
			if(f_currentTimeToChangeAction > f_baseTimeToChangeAction)
			{
				f_currentTimeToChangeAction = 0;
				SetAuthorizeNewDodgeAction(true);
				SelectNormalAttack(true, false, true);
			}
		}

		#region Checks
		// Keeps the weights within 100: change-side is capped at what blitz leaves, and normal
		// takes the rest. Example: blitz 40 and change 70 give change 60 and normal 0.
		int maxchance = 100 - i_blitzAttackChance;
		if(i_changeSideChance > maxchance)
		{
			i_changeSideChance = maxchance;
		}
		maxchance -= i_changeSideChance;
		i_normalAttackChance = maxchance;

		// The same is done for the dodge roll, with the remainder going to dodge; weights of 20,
		// 30 and 30 leave 20.
		maxchance = 100 - i_blitzAttackChanceInDodge;
		if(i_changeSideChanceInDodge > maxchance)
		{
			i_changeSideChanceInDodge = maxchance;
		}
		maxchance -= i_changeSideChanceInDodge;
		if(i_normalAttackChanceInDodge > maxchance)
		{
			i_normalAttackChanceInDodge = maxchance;
		}
		maxchance -= i_normalAttackChanceInDodge;
		i_dodgeChance = maxchance;
		#endregion

		// A branch that presses nothing leaves the fighter standing.
		UpPressed = false;
		DownPressed = false;
		LeftPressed = false;
		RightPressed = false;
		PunchDown = false;
		KickDown = false;
		if(controller_this.GetPlayerDead())
		{
			ClearTarget();
			InHunt = false;
			InVoid = true;
			return;
		}

		// This is the offset from the target's ground point to this fighter. Positive x means this
		// fighter is right of the target, and positive y means it is higher. The offset stays zero
		// without a target.
		Vector3 v_diffPosition = Vector3.zero;
		if(GetTarget() != null)
		{
			v_diffPosition = transform.position - GetTarget().controller_target.GetGroundReference();
			// A false result leaves InVoid unchanged.
			if(GetTarget().EnemyHuntTarget(this))
			{
				InVoid = false;
			}
		}
		else
		{
			InVoid = true;
		}

		// Outside hit, capture, stun, recovery and attack states, facing follows which side of the
		// target the fighter is on. An x of exactly zero keeps the current facing.
		if(controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.CAPTURED 
			&& controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.CAPTURED_HIT
		   && controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.CAPTURED_THROW
			&& controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.RECEIVE_DAMAGE
			&& controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.RECOVERY
			&& controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.STUN
			&& controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.ATTACK)
		{
			if(v_diffPosition.x > 0)
			{
				controller_this.ForcePlayerOrientation(false);
			}
			else if(v_diffPosition.x < 0)
			{
				controller_this.ForcePlayerOrientation(true);
			}
		}

		// Because facing follows the target's side, a flip during a change-side plan means the
		// fighter has crossed past the target.
		if(controller_this.PlayerLookingToRight() != b_rightIsLastDirection)
		{
			if(b_makeChangeSideAttack)
			{
				b_sideChanged = true;
			}
		}

		bool laneAttack = false;
		if(Mathf.Abs(v_diffPosition.y) <= f_attackLaneMargin)
		{
			laneAttack = true;
		}

		// Any facing flip cancels the run, blocks the next blitz hit until distance is regained,
		// and re-rolls without blitz, unless it has just passed the target in a change-side attack.
		if(controller_this.PlayerLookingToRight() != b_rightIsLastDirection)
		{
			b_authorizeNextAttack = false;
			MakeRun = false;
			controller_this.StopRun();
			if(!b_sideChanged)
				SelectNormalAttack(true, false, true);
		}
		// Saved after both facing checks, which compare against the previous frame's value.
		b_rightIsLastDirection = controller_this.PlayerLookingToRight();

		if(controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.ATTACK)
		{
			MakeRun = false;
		}

		// On the frame an attack ends, a blitz plan is rerolled without blitz, so a blitz delivers
		// one punch.
		if(b_lastStateIsAttack)
		{
			if(controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.ATTACK)
			{
				if(b_makeBlitzAttack)
				{
					SelectNormalAttack(true, false, true);
				}
			}
		}
		b_lastStateIsAttack = controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.ATTACK;

		// Only plain GRAB presses punch.
		if(controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB
			|| controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB_ATTACK
			|| controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB_FIRST
			|| controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB_RELEASE
			|| controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB_THROW)
		{
			if(controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB)
			{
				PunchDown = true;
			}
		}

		#region Stay_Check
		// InStay is true only on frames where stay time was left before this countdown.
		InStay = false;
		if(f_currentStayTime > 0)
		{
			InStay = true;
			f_currentStayTime -= GlobalUtils.GetFrameTime();
			if(f_currentStayTime <= 0)
			{
				f_currentStayTime = 0;
				InStay = false;
			}
		}
		
		// While staying, the fighter stops running, rerolls with all options every frame,
		// re-allows dodging and skips everything below.
		if(InStay)
		{
			InHunt = false;
			MakeRun = false;
			controller_this.StopRun();
			SelectNormalAttack(true, true, true);
			SetAuthorizeNewDodgeAction(true);
			b_lockedDodge = false;
			return;
		}
		
		// Three or more counted hits restore dodging and reset the count.
		if(controller_this.GetDamageCount() >= 3)
		{
			SetAuthorizeNewDodgeAction(true);
			b_lockedDodge = false;
			controller_this.SetDamageCount(0);
		}
		#endregion

		#region Dodge_Check
		// Taking damage while dodging is permitted rolls once among blitz, change-side, normal and
		// dodge. Permission stays off until the idle timer, a stay or the hit count restores it.
		if(controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.RECEIVE_DAMAGE
			&& AuthorizeNewDodgeTest())
		{
			SetAuthorizeNewDodgeAction(false);

			b_makeBlitzAttack = false;
			b_makeChangeSideAttack = false;
			int random = UnityEngine.Random.Range(0,100);
			if(random < i_blitzAttackChanceInDodge)
			{
				b_makeBlitzAttack = true;
			}
			else if(random < i_blitzAttackChanceInDodge + i_changeSideChanceInDodge)
			{
				b_makeChangeSideAttack = true;
			}
			else if(random < i_blitzAttackChanceInDodge + i_changeSideChanceInDodge + i_normalAttackChanceInDodge)
			{
				b_makeBlitzAttack = false;
				b_makeChangeSideAttack = false;
			}
			else
			{
				// Rolls past the three in-dodge weights give a dodge: the timer starts full, and
				// the target is released so IAController sees this fighter as unassigned.
				InStay = false;
				f_currentStayTime = 0;
				InDodge = true;
				b_lockedDodge = false;
				f_currentDodgeTime = f_maxDodgeTime;
				InHunt = false;
				if(!InVoid)
				{
					GetTarget().RemoveEnemy(this);
					SetTarget(null);
					InVoid = true;
				}
			}
		}
		#endregion
		else if(GetTarget() != null)
		{
			// If this fighter is captured, stunned or recovering, it releases its target. The void
			// branch then still runs on this frame's offset.
			if(controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED
				   || controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED_HIT
				   || controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED_THROW
				|| controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.RECOVERY
				|| controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.STUN)
			{
				InHunt = false;
				GetTarget().RemoveEnemy(this);
				SetTarget(null);
				InDodge = false;
				InVoid = true;
				SetAuthorizeNewDodgeAction(true);
			}

			// In the void the fighter keeps its distance: too close on both axes it retreats, too
			// far it approaches on x, and in between it starts a stay. With defaults 1.2, 1.7 and
			// 0.4: a distance of 1.0 with a y gap of 0.2 retreats, 2.0 approaches, and 1.5 stays.
			if(InVoid)
			{
				if(v_diffPosition.magnitude < f_voidDodgeDistance
					&& Mathf.Abs(v_diffPosition.y) <= f_voidMargin)
				{
					InWalkBack = true;
					if(v_diffPosition.x > 0)
					{
						RightPressed = true;
					}
					else
					{
						LeftPressed = true;
					}
					if(v_diffPosition.y > 0)
					{
						UpPressed = true;
					}
					else
					{
						DownPressed = true;
					}
				}
				else if(v_diffPosition.magnitude > f_voidHuntDistance)
				{
					InWalkBack = false;
					if(v_diffPosition.x > 0)
					{
						LeftPressed = true;
					}
					else
					{
						RightPressed = true;
					}
				}
				else
				{
					f_currentStayTime = f_stayTime;
					InStay = true;
				}
			}
			else
			{
				#region Do_Dodge
				// An attacking target in lane within f_dodgeDistance triggers the same roll as
				// taking damage.
				if(GetTarget().controller_target.GetPlayerState() == PlayerController.PLAYER_STATES.ATTACK
				   && laneAttack
				   && v_diffPosition.magnitude <= f_dodgeDistance
				   && AuthorizeNewDodgeTest())
				{
					SetAuthorizeNewDodgeAction(false);
					
					b_makeBlitzAttack = false;
					b_makeChangeSideAttack = false;
					int random = UnityEngine.Random.Range(0,100);
					
					if(random < i_blitzAttackChanceInDodge)
					{
						b_makeBlitzAttack = true;
					}
					else if(random < i_blitzAttackChanceInDodge + i_changeSideChanceInDodge)
					{
						b_makeChangeSideAttack = true;
					}
					else if(random < i_blitzAttackChanceInDodge + i_changeSideChanceInDodge + i_normalAttackChanceInDodge)
					{
						b_makeBlitzAttack = false;
						b_makeChangeSideAttack = false;
					}
					else
					{
						if(f_currentDodgeTime == 0)
						{
							f_currentDodgeTime = f_maxDodgeTime;
						}
						
						// Dodging starts only if the target faces this fighter. Otherwise a dodge
						// outcome changes nothing but the timer.
						if(v_diffPosition.x > 0 && GetTarget().controller_target.PlayerLookingToRight())
						{
							InDodge = true;
							b_lockedDodge = false;
						}
						else if (v_diffPosition.x < 0 && GetTarget().controller_target.PlayerLookingToRight() == false)
						{
							InDodge = true;
							b_lockedDodge = false;
						}
						
						if(InStay)
						{
							InDodge = false;
						}
					}
				}
				#endregion
				
				#region Stay_And_Dodge
				// A dodge walks away on x and, near the target's lane, steps in one vertical
				// direction chosen 50/50 once per dodge.
				if(InDodge)
				{
					if(b_lockedDodge == false)
					{
						b_lockedDodge = true;
						int random = UnityEngine.Random.Range(0,100);
						if(random < 50)
						{
							b_upDodge = true;
						}
						else
						{
							b_upDodge = false;
						}
					}

					InWalkBack = true;
					InHunt = false;
					MakeRun = false;
					controller_this.StopRun();
					if(v_diffPosition.x > 0)
					{
						RightPressed = true;
					}
					else
					{
						LeftPressed = true;
					}
					
					if(Mathf.Abs(v_diffPosition.y) <= f_dodgeLaneMargin)
					{
						DownPressed = !b_upDodge;
						UpPressed = b_upDodge;
					}
					
					
					// A finished dodge becomes a stay. A target turning away ends the dodge at
					// once without a stay, and leaving dodge range ends it with a stay.
					if(f_currentDodgeTime > 0)
					{
						f_currentDodgeTime -= GlobalUtils.GetFrameTime();
						if(f_currentDodgeTime <= 0)
						{
							f_currentDodgeTime = 0;
							f_currentStayTime = f_stayTime;
							InDodge = false;
						}
					}
					
					if(v_diffPosition.x > 0)
					{
						if(!GetTarget().controller_target.PlayerLookingToRight())
						{
							f_currentDodgeTime = 0;
							f_currentStayTime = 0;
							InDodge = false;
						}
					} 
					else if(v_diffPosition.x < 0)
					{
						if(GetTarget().controller_target.PlayerLookingToRight())
						{
							f_currentDodgeTime = 0;
							f_currentStayTime = 0;
							InDodge = false;
						}
					}
					
					if(v_diffPosition.magnitude >= f_dodgeDistance)
					{
						f_currentStayTime = f_stayTime;
						InDodge = false;
					}
				}
				#endregion
				
				#region Knockout
				else if(GetTarget().controller_target.GetPlayerState() == PlayerController.PLAYER_STATES.STUN
				        || GetTarget().controller_target.GetPlayerState() == PlayerController.PLAYER_STATES.RECOVERY)
				{
					// Against a stunned or recovering target, the fighter walks away and rerolls
					// with all options each frame until it is f_targetKODistance away, then starts
					// a stay.
					InWalkBack = true;
					InHunt = false;
					MakeRun = false;
					controller_this.StopRun();
					if(v_diffPosition.magnitude >= f_targetKODistance)
					{
						f_currentStayTime = f_stayTime;
						return;
					}
					
					if(v_diffPosition.x > 0)
					{
						RightPressed = true;
					}
					else
					{
						LeftPressed = true;
					}
					
					if(Mathf.Abs(v_diffPosition.y) <= f_dodgeLaneMargin)
					{
						if(v_diffPosition.y > 0)
						{
							UpPressed = true;
						}
						else
						{
							DownPressed = true;
						}
					}
					
					SelectNormalAttack(true, true, true);
				}
				#endregion
				
				#region Remove_Dead_Target
				else if(GetTarget().controller_target.GetPlayerDead())
				{
					// A dead target is released and the fighter returns to the void.
					InHunt = false;
					GetTarget().RemoveEnemy(this);
					SetTarget(null);
					InVoid = true;
				}
				#endregion
				
				#region Blitz_Attack
				else if(b_makeBlitzAttack)
				{
					InWalkBack = false;
					InHunt = true;
					if(laneAttack == false)
					{
						if(v_diffPosition.y < 0)
						{
							UpPressed = true;
						}
						else if(v_diffPosition.y > 0)
						{
							DownPressed = true;
						}
					}
					
					if(v_diffPosition.x > 0)
					{
						// The punch is tested before the run, so it reads MakeRun from an earlier
						// frame. Example in lane: at x 1.5 the run starts, and at x 0.2 while
						// running the punch fires and authorization clears.
						if(b_authorizeNextAttack)
						{
							if(MakeRun
							   && v_diffPosition.x - f_blitzAttackDistance < 0
							   && laneAttack 
							   && controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.ATTACK)
							{
								PunchDown = true;
								b_authorizeNextAttack = false;
							}
							
							if(v_diffPosition.x - f_blitzRunDistance < 0 && laneAttack)
							{
								MakeRun = true;
							}
							
							LeftPressed = true;
						}
						else
						{
							// When not authorized, the fighter backs away until the full distance
							// reaches f_initialDistanceToExecuteNextBlitzAttack.
							InWalkBack = true;
							RightPressed = true;
							if(v_diffPosition.magnitude >= f_initialDistanceToExecuteNextBlitzAttack)
							{
								b_authorizeNextAttack = true;
							}
						}
					} 
					else if(v_diffPosition.x < 0)
					{
						if(b_authorizeNextAttack)
						{
							if(MakeRun
							   && v_diffPosition.x + f_blitzAttackDistance > 0
							   && laneAttack 
							   && controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.ATTACK)
							{
								PunchDown = true;
								b_authorizeNextAttack = false;
							}
							
							if(v_diffPosition.x + f_blitzRunDistance > 0 && laneAttack)
							{
								MakeRun = true;
							}
							
							RightPressed = true;
						}
						else
						{
							InWalkBack = true;
							LeftPressed = true;
							if(v_diffPosition.magnitude >= f_initialDistanceToExecuteNextBlitzAttack)
							{
								b_authorizeNextAttack = true;
							}
						}
					}
				} 
				#endregion
				
				#region Change_Side_Attack
				else if(b_makeChangeSideAttack)
				{
					// Before crossing, within f_distanceToStartVerticalMove on x and
					// f_verticalDistanceInChangeSide on y, the fighter steps away from the
					// target's lane. After crossing, it steps back toward the lane while x exceeds
					// f_distanceToStartVerticalMoveAfterChangeSide.
					if(v_diffPosition.y < 0)
					{
						if(!b_sideChanged)
						{
							if(Mathf.Abs(v_diffPosition.x) < f_distanceToStartVerticalMove
							   && Mathf.Abs(v_diffPosition.y) < f_verticalDistanceInChangeSide)
							{
								DownPressed = true;
							}
						}
						else
						{
							if(Mathf.Abs(v_diffPosition.x) > f_distanceToStartVerticalMoveAfterChangeSide && laneAttack == false)
							{
								UpPressed = true;
							}
						}
					}
					else
					{
						if(!b_sideChanged)
						{
							if(Mathf.Abs(v_diffPosition.x) < f_distanceToStartVerticalMove
							   && Mathf.Abs(v_diffPosition.y) < f_verticalDistanceInChangeSide)
							{
								UpPressed = true;
							}
						}
						else
						{
							if(Mathf.Abs(v_diffPosition.x) > f_distanceToStartVerticalMoveAfterChangeSide && laneAttack == false)
							{
								DownPressed = true;
							}
						}
					}
					
					// Before crossing this presses toward the target. After crossing the offset
					// sign has flipped, so it keeps moving the same way, away from the target.
					if(v_diffPosition.x > 0)
					{
						if(b_sideChanged)
						{
							RightPressed = true;
						}
						else
						{
							LeftPressed = true;
						}
						
						if(v_diffPosition.magnitude > f_distanceAfterChangeSide && b_sideChanged)
						{
							MakeRun = false;
							controller_this.StopRun();
							b_sideChanged = false;
							SelectNormalAttack(true, false, false);
						}
					}
					else if(v_diffPosition.x < 0)
					{
						if(b_sideChanged)
						{
							LeftPressed = true;
						}
						else
						{
							RightPressed = true;
						}
						
						if(v_diffPosition.magnitude > f_distanceAfterChangeSide && b_sideChanged)
						{
							MakeRun = false;
							controller_this.StopRun();
							b_sideChanged = false;
							SelectNormalAttack(true, false, false);
						}
					}

					// Reaching the lane ends the change-side plan at any stage and switches to a
					// normal attack.
					if(laneAttack)
					{
						MakeRun = false;
						controller_this.StopRun();
						b_sideChanged = false;
						SelectNormalAttack(true, false, false);
					}
				}
				#endregion
				
				#region Normal_Attack
				else
				{
					InWalkBack = false;
					InHunt = true;
					if(laneAttack == false)
					{
						if(v_diffPosition.y < 0)
						{
							UpPressed = true;
						}
						else if(v_diffPosition.y > 0)
						{
							DownPressed = true;
						}
					}
					
					if(v_diffPosition.x > 0)
					{
						bool attack = false;
						
						// With 0.3 and 0.4, a fighter at x 0.35 does not start attacking. One
						// already hitting from 0.25 and pushed back to 0.35 keeps going.
						if(b_makeAttack == false)
						{
							if(v_diffPosition.x - f_minNormalAttackDistance < 0)
							{
								attack = true;
							}
						}
						else
						{
							if(v_diffPosition.x - f_maxNormalAttackDistance < 0)
							{
								attack = true;
							}
						}
						
						if(attack && laneAttack)
						{
							if(b_punchAttack == true)
							{
								PunchDown = true;
							}
							else if(b_kickAttack == true)
							{
								KickDown = true;
							}
						}
						else
						{
							// Movement is gated by last frame's b_enableMovement, so after an
							// in-range frame the fighter waits one frame before stepping in.
							if(b_enableMovement)
							{
								LeftPressed = true;
							}
						}
						
						b_makeAttack = PunchDown || KickDown;
						b_enableMovement = !attack;
					}
					else if(v_diffPosition.x < 0)
					{
						bool attack = false;
						
						if(b_makeAttack == false)
						{
							if(v_diffPosition.x + f_minNormalAttackDistance > 0)
							{
								attack = true;
							}
						}
						else
						{
							if(v_diffPosition.x + f_maxNormalAttackDistance > 0)
							{
								attack = true;
							}
						}
						
						if(attack && laneAttack)
						{
							if(b_punchAttack == true)
							{
								PunchDown = true;
							}
							else if(b_kickAttack == true)
							{
								KickDown = true;
							}
						}
						else
						{
							if(b_enableMovement)
							{
								RightPressed = true;
							}
						}
						
						b_makeAttack = PunchDown || KickDown;
						b_enableMovement = !attack;
					}
				}
				#endregion
			}
		}
		else
		{
			// Without a target, stay, dodge, hunt and walk-back state and their timers are
			// cleared.
			InStay = false;
			f_currentStayTime = 0;
			InDodge = false;
			f_currentDodgeTime = 0;
			InHunt = false;
			InWalkBack = false;
		}
	}
}
