 /*
  * Drives a computer-controlled fighter by setting simulated button flags such as UpPressed,
  * PunchDown and MakeRun on each frame, based on its distance to its target. NoUserUpdateInput
  * clears the flags, turns toward the target, then runs one mode. It can stand still while the
  * stay timer runs, roll between a counterattack and a dodge when hit or threatened, back away
  * from a stunned target, or close in with a blitz run, a grab approach or a normal punch.
  * SelectNormalAttack picks the approach attack and is rerolled when a blitz ends, the facing
  * flips or the enemy stays. Timers and flags carry across frames.
  */
 using UnityEngine;
 using System;
 
 public class TetinhaEnemy : Enemy
 {
     /// <summary>
     /// Largest vertical gap to the target's ground reference that still counts as the same lane;
     /// blitz and normal attacks punch only in lane.
     /// </summary>
     public float f_attackLaneMargin = 0.1f;
     /// <summary>
     /// After a blitz punch the enemy walks away and is allowed to blitz again only once the full
     /// distance, not just x, reaches this value.
     /// </summary>
     public float f_initialDistanceToExecuteNextBlitzAttack = 2.3f;
     /// <summary>
     /// Horizontal gap under which an in-lane blitz approach starts running; with 2 and 0.3 the run
     /// starts at x 1.9 and the punch comes at 0.29.
     /// </summary>
     public float f_blitzRunDistance =  2;
     public float f_blitzAttackDistance =  0.3f;
     /// <summary>
     /// The normal attack starts once the horizontal gap drops under the min distance and keeps
     /// going under the max while the last frame punched; with 0.3 and 0.4 it starts at 0.29 and
     /// continues up to 0.39.
     /// </summary>
     public float f_maxNormalAttackDistance =  0.4f;
     public float f_minNormalAttackDistance =  0.3f;
 
     /// <summary>
     /// Percent weights for SelectNormalAttack's roll; each frame NoUserUpdateInput caps grab to
     /// what blitz leaves and sets normal to the rest, so the three total 100.
     /// </summary>
     [Range(0, 100)]
     public int i_blitzAttackChance;
     [Range(0, 100)]
     public int i_grabAttackChance;
     [Range(0, 100)]
     public int i_normalAttackChance;
     /// <summary>
     /// Rolled when the enemy is hit or threatened; each frame grab and then normal are capped to
     /// what precedes them, and i_dodgeChance is overwritten with the remainder.
     /// </summary>
     [Range(0, 100)]
     public int i_blitzAttackChanceInDodge;
     [Range(0, 100)]
     public int i_grabAttackChanceInDodge;
     [Range(0, 100)]
     public int i_normalAttackChanceInDodge;
     [Range(0, 100)]
     public int i_dodgeChance;
 	
     /// <summary>
     /// Cleared after a blitz punch or a facing flip; while it is false, blitz mode walks away
     /// instead of attacking.
     /// </summary>
     private bool b_authorizeNextAttack = true;
     /// <summary>
     /// Normal-attack state kept for the next frame: whether this frame punched, and whether it was
     /// outside attack distance, which allows a step toward the target.
     /// </summary>
     private bool b_makeAttack;
     private bool b_enableMovement;
     /// <summary>
     /// Facing on the previous frame, compared each frame to detect a flip.
     /// </summary>
     private bool b_rightIsLastDirection = true;
     /// <summary>
     /// Countdowns in seconds: a positive stay time holds the enemy still, and the dodge time
     /// bounds how long a dodge lasts.
     /// </summary>
     private float f_currentStayTime;
     private float f_currentDodgeTime;
     /// <summary>
     /// Whether the previous frame was ATTACK, used to see the frame a blitz punch ends.
     /// </summary>
     private bool b_lastStateIsAttack;
     private bool b_makeBlitzAttack;
     private bool b_makeGrabAttack;
     /// <summary>
     /// Set once a dodge has picked its vertical direction, so b_upDodge is not rerolled on every
     /// frame of that dodge.
     /// </summary>
     private bool b_lockedDodge = false;
     private bool b_upDodge = false;
 
     void Start(){
         SelectNormalAttack(true, true, true);
     }
 
     /// <summary>
     /// A disabled option's chance is split evenly, by integer division, among the enabled options,
     /// and the option is marked -1. A 0-99 roll below blitz picks blitz, and a roll below blitz
     /// plus grab picks grab. Anything else leaves both flags false, which means a normal attack,
     /// so the normal value itself never bands the roll. With 30/20/50 and blitz off, 15 goes to
     /// each of the others, so grab takes 0-34 and normal takes 35-99.
     /// </summary>
     private void SelectNormalAttack(bool enableNormal, bool enableBlitz, bool enableGrab){
         b_makeBlitzAttack = false;
         b_makeGrabAttack = false;
 
         int i_bA = i_blitzAttackChance;
         int i_gA = i_grabAttackChance;
         int i_nA = i_normalAttackChance;
         int i_sum = 0;
         int i_numActives = 3;
         if(!enableNormal){
             i_sum += i_nA;
             i_numActives--;
             i_nA = -1;
         }
         if(!enableBlitz){
             i_sum += i_bA;
             i_numActives--;
             i_bA = -1;
         }
         if(!enableGrab){
             i_sum += i_gA;
             i_numActives--;
             i_gA = -1;
         }
         // Skipped when the disabled chances sum to zero; with all three disabled both flags stay
         // false and the result is a normal attack.
         if(i_sum > 0 && i_numActives > 0){
             if(i_nA >= 0){
                 i_nA += i_sum / i_numActives;
             }
             if(i_bA >= 0){
                 i_bA += i_sum / i_numActives;
             }
             if(i_gA >= 0){
                 i_gA += i_sum / i_numActives;
             }
         }
         int i_rng = UnityEngine.Random.Range(0, 100);
         if(i_rng < i_bA){
             b_makeBlitzAttack = true;
         } else if(i_rng < (Mathf.Max(i_bA, 0) + i_gA)){
             b_makeGrabAttack = true;
         }
     }
 
     protected override void NoUserUpdateInput()
 	{
         // While GetPlayerController reports IDLE, the timer accumulates; past
         // f_baseTimeToChangeAction it resets, allows a new dodge roll and rerolls the approach
         // with blitz excluded.
         if(GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.IDLE){
             f_currentTimeToChangeAction += GlobalUtils.GetFrameTime();
             if(f_currentTimeToChangeAction > f_baseTimeToChangeAction){
                 f_currentTimeToChangeAction = 0f;
                 SetAuthorizeNewDodgeAction(true);
                 SelectNormalAttack(true, false, true);
             }
         }
 
         // Normalizes the inspector chances every frame: with blitz 40 and grab 70, grab is cut to
         // 60 and normal becomes 0. In dodge, 20/10/30 leaves a dodge chance of 40.
         int i_sum = 100 - i_blitzAttackChance;
         if(i_grabAttackChance > i_sum){
             i_grabAttackChance = i_sum;
         }
         i_sum -= i_grabAttackChance;
         i_normalAttackChance = i_sum;
 
         i_sum = 100 - i_blitzAttackChanceInDodge;
         if(i_grabAttackChanceInDodge > i_sum){
             i_grabAttackChanceInDodge = i_sum;
         }
         i_sum -= i_grabAttackChanceInDodge;
         if(i_normalAttackChanceInDodge > i_sum){
             i_normalAttackChanceInDodge = i_sum;
         }
         i_sum -= i_normalAttackChanceInDodge;
         i_dodgeChance = i_sum;
 
         // Shakes the camera on every frame that GetPlayerController is grounded and stunned or
         // dead.
         if(GetPlayerController().GetTouchGround()){
             if(GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.STUN
             || GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.DEAD){
                 StageController.Instance().camControl_camera.MakeShake();
             }
         }
         // Every simulated button starts released each frame; the branches below press only what
         // this frame needs.
         UpPressed = false;
         DownPressed = false;
         LeftPressed = false;
         RightPressed = false;
         PunchDown = false;
         if (controller_this.GetPlayerDead())
         {
             ClearTarget();
             InHunt = false;
             InVoid = true;
             return;
         }
         // A positive x means this enemy is right of the target, and a positive y means it has the
         // larger y. With no target both stay zero, which leaves facing unchanged and counts as in
         // lane.
         Vector3 v3_dist = Vector3.zero;
         if (GetTarget() != null)
         {
             v3_dist = transform.position - GetTarget().controller_target.GetGroundReference();
             // InVoid becomes false only when the target accepts this hunter; if it refuses,
             // InVoid keeps its value from earlier frames.
             if (GetTarget().EnemyHuntTarget(this))
             {
                 InVoid = false;
             }
         }
         else
         {
             InVoid = true;
         }
         // Turns toward the target unless held, hurt, stunned or mid-attack, so an attack keeps
         // its direction.
         if (controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.CAPTURED
         && controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.CAPTURED_HIT
         && controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.CAPTURED_THROW
         && controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.RECEIVE_DAMAGE
         && controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.RECOVERY
         && controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.STUN
         && controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.ATTACK)
         {
             if (v3_dist.x > 0.0f)
             {
                 controller_this.ForcePlayerOrientation(false);
             }
             else if (v3_dist.x < 0.0f)
             {
                 controller_this.ForcePlayerOrientation(true);
             }
         }
 
         bool b_range = false;
         if (Mathf.Abs(v3_dist.y) <= f_attackLaneMargin)
         {
             b_range = true;
         }
 
         // A facing flip cancels any pending blitz, stops running and rerolls with blitz excluded.
         if(controller_this.PlayerLookingToRight() != b_rightIsLastDirection){
             b_authorizeNextAttack = false;
             MakeRun = false;
             controller_this.StopRun();
             SelectNormalAttack(true, false, true);
         }
         b_rightIsLastDirection = controller_this.PlayerLookingToRight();
 
         if(controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.ATTACK){
             MakeRun = false;
         }
 
         // On the first frame after a blitz punch ends, a non-blitz approach is rerolled, so
         // blitzes are not chained.
         if(b_lastStateIsAttack && controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.ATTACK && b_makeBlitzAttack){
             SelectNormalAttack(true, false, true);
         }
         b_lastStateIsAttack = controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.ATTACK? true : false;
 
         // While holding a grab, punch is pressed to strike the held target.
         if(controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB
         || controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB_ATTACK
         || controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB_FIRST
         || controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB_RELEASE
         || controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB_THROW){
             if(controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB){
                 PunchDown = true;
             }
         }
 
         // The stay countdown runs here; while it is positive the enemy stands still and returns
         // early from the frame.
         InStay = false;
 		if(f_currentStayTime > 0.0f)
 		{
 			InStay = true;
 			f_currentStayTime -= GlobalUtils.GetFrameTime();
 			if(f_currentStayTime <= 0.0f)
 			{
 				f_currentStayTime = 0.0f;
 				InStay = false;
 			}
 		}
 		if(InStay)
 		{
             InHunt = false;
             MakeRun = false;
             controller_this.StopRun();
             // Rerolled on each stay frame, so the roll from the last stay frame is the one used
             // afterwards.
             SelectNormalAttack(true, true, true);
             SetAuthorizeNewDodgeAction(true);
             b_lockedDodge = false;
 			return;
 		}
         // After three hits, dodging is allowed again even if a dodge was already rolled.
         if(controller_this.GetDamageCount() >= 3)
         {
             SetAuthorizeNewDodgeAction(true);
             controller_this.SetDamageCount(0);
             b_lockedDodge = false;
         }
         // Taking damage with a dodge allowed rolls once and takes priority over target handling
         // for this frame.
         if (controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.RECEIVE_DAMAGE
         && AuthorizeNewDodgeTest())
         {
 			SetAuthorizeNewDodgeAction(false);
             b_makeBlitzAttack = false;
             b_makeGrabAttack = false;
 			// With 20/10/30 in dodge, 0-19 gives blitz, 20-29 grab, 30-59 normal and 60-99 a dodge
 			// that also drops the target.
 			int i_rdDodge = UnityEngine.Random.Range(0, 100);
             if(i_rdDodge < i_blitzAttackChanceInDodge){
                 b_makeBlitzAttack = true;
             } else if(i_rdDodge < (i_blitzAttackChanceInDodge + i_grabAttackChanceInDodge)){
                 b_makeGrabAttack = true;
             } else if(i_rdDodge < ((i_blitzAttackChanceInDodge + i_grabAttackChanceInDodge) + i_normalAttackChanceInDodge)){
                 b_makeBlitzAttack = false;
                 b_makeGrabAttack = false;
             } else{
                 InStay = false;
                 f_currentStayTime = 0.0f;
                 InDodge = true;
                 b_lockedDodge = false;
                 f_currentDodgeTime = f_maxDodgeTime;
                 InHunt = false;
                 // InVoid is false only when a target existed this frame, so GetTarget is not null
                 // here.
                 if (!InVoid) {
                     GetTarget().RemoveEnemy(this);
                     SetTarget(null);
                     InVoid = true;
                 }
             }
         }
         else if (GetTarget() != null)
         {
             // While this enemy is held, stunned or recovering, it gives up its target, and the
             // void branch below runs with this frame's distance.
             if (controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED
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
 			// Too close and in lane, it walks away and steps further off vertically; beyond
 			// f_voidHuntDistance it walks back toward the target; in between it starts a stay.
 			if (InVoid)
 			{
                 if (v3_dist.magnitude < f_voidDodgeDistance && Mathf.Abs(v3_dist.y) <= f_voidMargin)
                 {
 					InWalkBack = true;
                     if (v3_dist.x > 0.0f)
 					{
 						RightPressed = true;
 					}
 					else
 					{
 						LeftPressed = true;
 					}
                     if (v3_dist.y > 0.0f)
                     {
                         UpPressed = true;
                     }
                     else
                     {
                         DownPressed = true;
                     }
 				}
                 else if (v3_dist.magnitude > f_voidHuntDistance)
 				{
 					InWalkBack = false;
                     if (v3_dist.x > 0.0f)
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
 				// An attacking, in-lane, close target triggers the same four-way roll as being
 				// hit.
 				if (GetTarget().controller_target.GetPlayerState() == PlayerController.PLAYER_STATES.ATTACK
                 && b_range && v3_dist.magnitude <= f_dodgeDistance && AuthorizeNewDodgeTest())
                 {
 					SetAuthorizeNewDodgeAction(false);
                     b_makeBlitzAttack = false;
                     b_makeGrabAttack = false;
 					int i_rdDodge = UnityEngine.Random.Range(0, 100);
                     if(i_rdDodge < i_blitzAttackChanceInDodge){
                         b_makeBlitzAttack = true;
                     } else if(i_rdDodge < (i_blitzAttackChanceInDodge + i_grabAttackChanceInDodge)){
                         b_makeGrabAttack = true;
                     } else if(i_rdDodge < ((i_blitzAttackChanceInDodge + i_grabAttackChanceInDodge) + i_normalAttackChanceInDodge)){
                         b_makeBlitzAttack = false;
                         b_makeGrabAttack = false;
                     } else{
     					// Started only from zero, so an ongoing dodge is not refilled.
     					if (f_currentDodgeTime == 0.0f)
     					{
     						f_currentDodgeTime = f_maxDodgeTime;
     					}
                         // Dodges only when the target faces this enemy: x > 0 puts the enemy on
                         // the right, so the target must look right.
                         if (v3_dist.x > 0.0f && GetTarget().controller_target.PlayerLookingToRight())
                         {
                             InDodge = true;
                             b_lockedDodge = false;
     					}
                         else if (v3_dist.x < 0.0f && !GetTarget().controller_target.PlayerLookingToRight())
                         {
     						InDodge = true;
                             b_lockedDodge = false;
     					}
     					if (InStay)
     					{
     						InDodge = false;
     					}
     				}
                 }
 				if (InDodge)
 				{
                     if(!b_lockedDodge){
                         b_lockedDodge = true;
                         // A 50/50 pick of whether to dodge up or down, made once per dodge.
                         int i_rd = UnityEngine.Random.Range(0, 100);
                         if(i_rd < 50){
                             b_upDodge = true;
                         } else{
                             b_upDodge = false;
                         }
                     }
 					InWalkBack = true;
                     InHunt = false;
                     MakeRun = false;
                     controller_this.StopRun();
                     if (v3_dist.x > 0.0f)
                     {
                         RightPressed = true;
                     }
                     else
                     {
                         LeftPressed = true;
                     }
                     // Outside the dodge lane margin the dodge becomes purely horizontal.
                     if (Mathf.Abs(v3_dist.y) <= f_dodgeLaneMargin)
                     {
                         DownPressed = !b_upDodge;
                         UpPressed = b_upDodge;
                     }
 					// When the timer runs out, the dodge ends and a stay begins.
 					if (f_currentDodgeTime > 0.0f)
 					{
 						f_currentDodgeTime -= GlobalUtils.GetFrameTime();
 						if (f_currentDodgeTime <= 0.0f)
 						{
 							f_currentDodgeTime = 0.0f;
 							f_currentStayTime = f_stayTime;
 							InDodge = false;
 						}
 					}
                     // If the target turns away, the dodge ends at once with no stay.
                     if (v3_dist.x > 0.0f && !GetTarget().controller_target.PlayerLookingToRight())
                     {
                         f_currentDodgeTime = 0.0f;
                         f_currentStayTime = 0.0f;
                         InDodge = false;
 					}
                     else if (v3_dist.x < 0.0f && GetTarget().controller_target.PlayerLookingToRight())
                     {
 						f_currentDodgeTime = 0.0f;
 						f_currentStayTime = 0.0f;
 						InDodge = false;
 					}
                     // Getting far enough away also ends the dodge, followed by a stay.
                     if (v3_dist.magnitude >= f_dodgeDistance)
                     {
 						f_currentStayTime = f_stayTime;
                         InDodge = false;
 					}
 				}
 				else if (GetTarget().controller_target.GetPlayerState() == PlayerController.PLAYER_STATES.STUN
                 || GetTarget().controller_target.GetPlayerState() == PlayerController.PLAYER_STATES.RECOVERY)
 				{
                     InWalkBack = true;
                     InHunt = false;
                     MakeRun = false;
                     controller_this.StopRun();
                     if (v3_dist.magnitude >= f_targetKODistance)
                     {
                         f_currentStayTime = f_stayTime;
                         // Returns with no buttons pressed; the stay set here takes over on the
                         // next frame.
                         return;
 					}
 					if (v3_dist.x > 0.0f)
 					{
 						RightPressed = true;
 					}
 					else
 					{
 						LeftPressed = true;
 					}
                     if (Mathf.Abs(v3_dist.y) <= f_dodgeLaneMargin)
                     {
                         if (v3_dist.y > 0.0f)
                         {
                             UpPressed = true;
                         }
                         else
                         {
                             DownPressed = true;
                         }
                     }
                     // Rerolled with all options on every frame of the retreat.
                     SelectNormalAttack(true, true, true);
 				}
                 else if (GetTarget().controller_target.GetPlayerDead())
                 {
                     InHunt = false;
                     GetTarget().RemoveEnemy(this);
                     SetTarget(null);
                     InVoid = true;
                 }
                 else if(b_makeBlitzAttack){
                     InWalkBack = false;
                     InHunt = true;
                     if(!b_range){
                         if(v3_dist.y < 0){
                             UpPressed = true;
                         } else if(v3_dist.y > 0){
                             DownPressed = true;
                         }
                     }
                     if (v3_dist.x > 0.0f) {
                         if(b_authorizeNextAttack){
                             // Punches only while already running, in lane and within
                             // f_blitzAttackDistance, then clears authorization so the enemy
                             // retreats.
                             if(MakeRun && (v3_dist.x - f_blitzAttackDistance) < 0 && b_range
                             && controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.ATTACK){
                                 PunchDown = true;
                                 b_authorizeNextAttack = false;
                             }
                             if(v3_dist.x - f_blitzRunDistance < 0 && b_range){
                                 MakeRun = true;
                             }
                             LeftPressed = true;
                         }else{
                             // Walks away until f_initialDistanceToExecuteNextBlitzAttack is
                             // reached, which allows the next blitz run.
                             InWalkBack = true;
                             RightPressed = true;
                             if(v3_dist.magnitude >= f_initialDistanceToExecuteNextBlitzAttack){
                                 b_authorizeNextAttack = true;
                             }
                         }
     				} else if (v3_dist.x < 0.0f) {
                         if(b_authorizeNextAttack){
                             if(MakeRun && (v3_dist.x + f_blitzAttackDistance) > 0 && b_range
                             && controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.ATTACK){
                                 PunchDown = true;
                                 b_authorizeNextAttack = false;
                             }
                             if(v3_dist.x + f_blitzRunDistance > 0 && b_range){
                                 MakeRun = true;
                             }
                             RightPressed = true;
                         }else{
                             InWalkBack = true;
                             LeftPressed = true;
                             if(v3_dist.magnitude >= f_initialDistanceToExecuteNextBlitzAttack){
                                 b_authorizeNextAttack = true;
                             }
                         }
 					}
                 }
                 else if(b_makeGrabAttack){
                     InWalkBack = false;
                     InHunt = true;
                     if(controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB
                     || controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB_ATTACK
                     || controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB_FIRST
                     || controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB_RELEASE
                     || controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB_THROW){
                         if(controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.GRAB){
                             PunchDown = true;
                         }
                     } else{
                         // The grab approach uses a tighter 0.03 tolerance on both axes, so the
                         // enemy lines up almost on the target.
                         b_range = false;
                         if (Mathf.Abs(v3_dist.y) <= 0.03f)
                         {
                             b_range = true;
                         }
                         if(!b_range){
                             if(v3_dist.y < 0){
                                 UpPressed = true;
                             } else if(v3_dist.y > 0){
                                 DownPressed = true;
                             }
                         }
                         if(Mathf.Abs(v3_dist.x) >= 0.03){
                             if (v3_dist.x > 0.0f) {
                                 LeftPressed = true;
                             } else if (v3_dist.x < 0.0f) {
                                 RightPressed = true;
                             }
                         }
                     }
                 } else{
                     // The normal approach: b_enableMovement lags one frame, so a step toward the
                     // target only happens after a frame spent outside attack distance. Because it
                     // starts false, the first frame here does not step horizontally.
                     InWalkBack = false;
                     InHunt = true;
                     if(!b_range){
                         if(v3_dist.y < 0){
                             UpPressed = true;
                         } else if(v3_dist.y > 0){
                             DownPressed = true;
                         }
                     }
                     if (v3_dist.x > 0.0f) {
                         bool b_att = false;
                         if(!b_makeAttack){
                             if((v3_dist.x - f_minNormalAttackDistance) < 0){
                                 b_att = true;
                             }
                         }else{
                             if((v3_dist.x - f_maxNormalAttackDistance) < 0){
                                 b_att = true;
                             }
                         }
                         if(b_att && b_range){
     						PunchDown = true;
                         }else if(b_enableMovement){
     						LeftPressed = true;
     					}
                         b_makeAttack = PunchDown;
                         b_enableMovement = !b_att;
     				} else if (v3_dist.x < 0.0f) {
                         bool b_att = false;
                         if(!b_makeAttack){
                             if((v3_dist.x + f_minNormalAttackDistance) > 0){
                                 b_att = true;
                             }
                         }else{
                             if((v3_dist.x + f_maxNormalAttackDistance) > 0){
                                 b_att = true;
                             }
                         }
                         if(b_att && b_range){
     						PunchDown = true;
                         }else if(b_enableMovement){
     						RightPressed = true;
     					}
                         b_makeAttack = PunchDown;
                         b_enableMovement = !b_att;
     				}
                 }
             }
         }
         else
         {
 			// With no target and no damage dodge, every mode flag and timer is reset.
 			InStay = false;
 			f_currentStayTime = 0.0f;
 			InDodge = false;
 			f_currentDodgeTime = 0.0f;
 			InHunt = false;
 			InWalkBack = false;
         }
     }
 }
