/*
 * Drives a simpler computer-controlled fighter through simulated button flags each update, with no
 * block or jump attack. NoUserUpdateInput clears the movement and punch flags and measures the
 * offset from the target's ground reference. It then walks a priority chain: death, a stay pause,
 * a dodge roll on being hit, releasing the target when captured or stunned, keeping distance while
 * not a listed hunter, dodging the target's attacks, backing off a stunned target, and approaching
 * for a punch. A single percentage, f_dodgeChances, decides every reaction roll, and stay and
 * dodge countdowns carry state between calls.
 */
using UnityEngine;

public class SujinhoEnemy : Enemy
{
    #region Behavior Vars
    /// <summary>
    /// Largest vertical gap, inclusive, that counts as the target's lane for punching and dodging.
    /// </summary>
    public float f_attackLaneMargin = 0.1f;

    /// <summary>
    /// Punch range pair: the enemy approaches to under the min distance, then keeps punching while
    /// under the max.
    /// </summary>
    public float f_maxAttackDistance = 0.4f;

    public float f_minAttackDistance = 0.2f;
    #endregion

    #region Attack Probabilities
    /// <summary>
    /// Percent chance, against a roll of 0 to 99, that a reaction roll dodges; a failed roll does
    /// nothing.
    /// </summary>
    [Range(0, 100)]
    public int f_dodgeChances;
    #endregion


    /// <summary>
    /// Stay and dodge countdowns in seconds; zero means not running.
    /// </summary>
    float f_currentStayTime;
    float f_currentDodgeTime;
    /// <summary>
    /// Punch flag from the previous update, also forced true by the action timer; it selects the
    /// max attack range.
    /// </summary>
    bool b_makeAttack;
    /// <summary>
    /// Walking toward the target is allowed only when the previous update had not reached range.
    /// </summary>
    bool b_enableMovement;
    /// <summary>
    /// The vertical dodge direction is rolled once per dodge and kept while this is set.
    /// </summary>
    bool b_lockedDodge;
    bool b_upDodge;

    protected override void NoUserUpdateInput()
    {
        // Unlike the other enemies, the action timer also runs while the enemy is hunting. Each tick
        // unlocks a dodge decision and widens the attack range to the max distance.
        if (GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.IDLE ||
            !InVoid)
        {
            f_currentTimeToChangeAction += GlobalUtils.GetFrameTime();
            if (f_currentTimeToChangeAction > f_baseTimeToChangeAction)
            {
                f_currentTimeToChangeAction = 0.0f;

                SetAuthorizeNewDodgeAction(true);
                b_makeAttack = true;
            }
        }

        // Clears only the movement and punch flags; this class never sets BlockPressed or
        // JumpDown.
        UpPressed = false;
        DownPressed = false;
        LeftPressed = false;
        RightPressed = false;
        PunchDown = false;

        // A dead enemy drops its target and returns with all movement flags cleared.
        if (controller_this.GetPlayerDead())
        {
            ClearTarget();
            InHunt = false;
            InVoid = true;

            return;
        }

        // Positive x means the enemy is to the right of the target, positive y means above.
        // Without a target the offset stays zero, so the sign tests below fail.
        Vector3 _distance = Vector3.zero;
        if (GetTarget() != null)
        {
            _distance = transform.position - 
                GetTarget().controller_target.GetGroundReference();

            if (GetTarget().EnemyHuntTarget(this))
            {
                InVoid = false;
            }
        }
        else
        {
            InVoid = true;
        }

        // Faces the target unless captured, hurt, recovering or stunned; blocking and airborne
        // states are not excluded here.
        if (controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.CAPTURED &&
            controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.CAPTURED_HIT &&
            controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.CAPTURED_THROW &&
            controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.RECEIVE_DAMAGE &&
            controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.RECOVERY &&
            controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.STUN)
        {
            if (_distance.x > 0.0f)
            {
                controller_this.ForcePlayerOrientation(false);
            }
            else if (_distance.x < 0.0f)
            {
                controller_this.ForcePlayerOrientation(true);
            }
        }

        bool _sameLane = false;
        if (Mathf.Abs(_distance.y) <= f_attackLaneMargin)
        {
            _sameLane = true;
        }

        // A stay idles the enemy: the countdown runs, and the update returns early with a fresh
        // roll allowed and the dodge direction unlocked.
        InStay = false;
        if (f_currentStayTime > 0.0f)
        {
            InStay = true;
            f_currentStayTime -= GlobalUtils.GetFrameTime();

            if (f_currentStayTime <= 0.0f)
            {
                f_currentStayTime = 0.0f;
                InStay = false;
            }
        }

        if (InStay)
        {
            SetAuthorizeNewDodgeAction(true);

            InHunt = false;
            b_lockedDodge = false;

            return;
        }

        // Three hits reset the counter and allow another roll.
        if (controller_this.GetDamageCount() >= 3)
        {
            SetAuthorizeNewDodgeAction(true);
            controller_this.SetDamageCount(0);
            b_lockedDodge = false;
        }

        // Hit reaction, once per authorization: a successful roll starts a full dodge and leaves
        // the target's hunter list. A failed roll changes nothing but still uses up the
        // authorization.
        if (controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.RECEIVE_DAMAGE &&
            AuthorizeNewDodgeTest())
        {
            SetAuthorizeNewDodgeAction(false);
            
            if (Random.Range(0, 100) < f_dodgeChances)
            {
                InStay = false;
                f_currentStayTime = 0.0f;
                InDodge = true;
                b_lockedDodge = false;
                f_currentDodgeTime = f_maxDodgeTime;
                InHunt = false;

                if (!InVoid)
                {
                    GetTarget().RemoveEnemy(this);
                    SetTarget(null);
                    InVoid = true;
                }
            }
        }
        else if (GetTarget() != null)
        {
            // Captured, recovering or stunned: release the target, stop dodging, and allow a new
            // roll.
            if (controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED ||
                controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED_HIT ||
                controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED_THROW ||
                controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.RECOVERY ||
                controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.STUN)
            {
                InHunt = false;
                GetTarget().RemoveEnemy(this);
                SetTarget(null);

                InDodge = false;
                InVoid = true;

                SetAuthorizeNewDodgeAction(true);
            }
            else if (InVoid)
            {
                // Not a listed hunter: near the target and within f_voidMargin, walk away on both
                // axes; beyond f_voidHuntDistance, walk toward it; otherwise stay. InDodge is set
                // on every such update.
                InDodge = true;
                InWalkBack = true;

                if (_distance.magnitude < f_voidDodgeDistance &&
                    Mathf.Abs(_distance.y) <= f_voidMargin)
                {
                    InWalkBack = true;

                    if (_distance.x > 0.0f)
                    {
                        RightPressed = true;
                    }
                    else
                    {
                        LeftPressed = true;
                    }
                    if (_distance.y > 0.0f)
                    {
                        UpPressed = true;
                    }
                    else
                    {
                        DownPressed = true;
                    }
                }
                else if (_distance.magnitude > f_voidHuntDistance)
                {
                    InWalkBack = false;
                    if (_distance.x > 0.0f)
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
                // Target attacking nearby in the same lane, with an authorized roll: if the roll
                // succeeds, the dodge starts only when the target faces this enemy.
                if (GetTarget().controller_target.GetPlayerState() == PlayerController.PLAYER_STATES.ATTACK &&
                    _sameLane &&
                    _distance.magnitude <= f_dodgeDistance &&
                    AuthorizeNewDodgeTest())
                {
                    SetAuthorizeNewDodgeAction(false);

                    if (Random.Range(0, 100) < f_dodgeChances)
                    {
                        // A running dodge timer is left alone.
                        if (f_currentDodgeTime == 0.0f)
                        {
                            f_currentDodgeTime = f_maxDodgeTime;
                        }
                        
                            if (_distance.x > 0.0f && GetTarget().controller_target.PlayerLookingToRight())
                            {
                                InDodge = true;
                                b_lockedDodge = false;
                            }
                            else if (_distance.x < 0.0f && !GetTarget().controller_target.PlayerLookingToRight())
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

                // Dodge: back away horizontally and sidestep vertically in the rolled direction
                // while within f_dodgeLaneMargin. The dodge ends with a stay when the timer
                // expires or the gap reaches f_dodgeDistance, or at once without a stay if the
                // target faces away.
                if (InDodge)
                {
                    if (!b_lockedDodge)
                    {
                        b_lockedDodge = true;
                        int rand = Random.Range(0, 100);
                        if (rand < 50)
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
                    if (_distance.x > 0.0f)
                    {
                        RightPressed = true;
                    }
                    else
                    {
                        LeftPressed = true;
                    }

                    if (Mathf.Abs(_distance.y) <= f_dodgeLaneMargin)
                    {
                        DownPressed = !b_upDodge;
                        UpPressed = b_upDodge;
                    }

                    // When the dodge timer expires, a stay is scheduled.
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

                    // A target facing away cancels the dodge with no stay; the distance test after
                    // it can still start one.
                    if (_distance.x > 0.0f && !GetTarget().controller_target.PlayerLookingToRight())
                    {
                        f_currentDodgeTime = 0.0f;
                        f_currentStayTime = 0.0f;
                        InDodge = false;
                    }
                    else if (_distance.x < 0.0f && GetTarget().controller_target.PlayerLookingToRight())
                    {
                        f_currentDodgeTime = 0.0f;
                        f_currentStayTime = 0.0f;
                        InDodge = false;
                    }

                    if (_distance.magnitude >= f_dodgeDistance)
                    {
                        f_currentStayTime = f_stayTime;
                        InDodge = false;
                    }
                }
                else if (GetTarget().controller_target.GetPlayerState() == PlayerController.PLAYER_STATES.STUN ||
                    GetTarget().controller_target.GetPlayerState() == PlayerController.PLAYER_STATES.RECOVERY)
                {
                    // Stunned or recovering target: back away until f_targetKODistance, then stay
                    // and return.
                    InWalkBack = true;
                    InHunt = false;

                    if (_distance.magnitude >= f_targetKODistance)
                    {
                        f_currentStayTime = f_stayTime;

                        return;
                    }

                    if (_distance.x > 0.0f)
                    {
                        RightPressed = true;
                    }
                    else
                    {
                        LeftPressed = true;
                    }

                    if (Mathf.Abs(_distance.y) <= f_dodgeLaneMargin)
                    {
                        if (_distance.y > 0.0f)
                        {
                            UpPressed = true;
                        }
                        else
                        {
                            DownPressed = true;
                        }
                    }
                }
                else if (GetTarget().controller_target.GetPlayerDead())
                {
                    // Dead target: leave its hunter list and go void.
                    InHunt = false;
                    GetTarget().RemoveEnemy(this);
                    SetTarget(null);
                    InVoid = true;
                }
                else
                {
                    // Approach and punch: step vertically toward the lane, then walk horizontally
                    // until in range.
                    InWalkBack = false;
                    InHunt = true;

                    if (!_sameLane)
                    {
                        if (_distance.y < 0.0f)
                        {
                            UpPressed = true;
                        }
                        else if (_distance.y > 0.0f)
                        {
                            DownPressed = true;
                        }
                    }

                    if (_distance.x > 0.0f)
                    {
                        bool _distanceReached = false;
                        // The hysteresis matches the other enemies: the enemy approaches to
                        // f_minAttackDistance, then keeps punching within f_maxAttackDistance.
                        if (!b_makeAttack)
                        {
                            if (_distance.x - f_minAttackDistance < 0.0f)
                            {
                                _distanceReached = true;
                            }
                        }
                        else if (_distance.x - f_maxAttackDistance < 0.0f)
                        {
                            _distanceReached = true;
                        }

                        // With min 0.2 and max 0.4: at an x of 0.3 with no prior punch, the enemy
                        // walks left if the previous update allowed movement; at 0.15 it punches;
                        // back at 0.3 it keeps punching.
                        if (_distanceReached && _sameLane)
                        {
                            PunchDown = true;
                        }
                        else if(b_enableMovement)
                        {
                            LeftPressed = true;
                        }

                        // Stored for the next update: a punch keeps the wider range, and reaching
                        // range blocks the next step.
                        b_makeAttack = PunchDown;
                        b_enableMovement = !_distanceReached;
                    }
                    else if (_distance.x < 0.0f)
                    {
                        // Mirror for an enemy on the left, where reaching range means x plus the
                        // distance turns positive.
                        bool _distanceReached = false;
                        if (!b_makeAttack)
                        {
                            if (_distance.x + f_minAttackDistance > 0.0f)
                            {
                                _distanceReached = true;
                            }
                        }
                        else if (_distance.x + f_maxAttackDistance > 0.0f)
                        {
                            _distanceReached = true;
                        }

                        if (_distanceReached && _sameLane)
                        {
                            PunchDown = true;
                        }
                        else if (b_enableMovement)
                        {
                            RightPressed = true;
                        }

                        b_makeAttack = PunchDown;
                        b_enableMovement = !_distanceReached;
                    }
                }
            }
        }
        else
        {
            // No target: clear the stay and dodge timers and fall back to void.
            InStay = false;
            f_currentStayTime = 0.0f;
            InDodge = false;
            InWalkBack = false;
            f_currentDodgeTime = 0.0f;
            InHunt = false;
            InVoid = true;
            InWalkBack = false;
        }
    }
}
