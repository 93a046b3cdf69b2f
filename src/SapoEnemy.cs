/*
 * Drives a computer-controlled fighter by writing simulated button flags each update instead of
 * reading a user. NoUserUpdateInput clears the flags and measures the offset from the target's
 * ground reference. It then walks a priority chain: its own death, a stay pause, a reaction to
 * being hit, releasing the target when captured or stunned, and keeping distance while not among
 * the target's hunters. After those come dodging, blocking, backing off a stunned target, and
 * finally a jump or normal attack. Countdown fields carry stay, dodge and block timing across
 * calls, and the attack type is rerolled on stays and landings. Animation frame events zero or
 * restore walk speed, using the values saved in Start.
 */
using UnityEngine;

public class SapoEnemy : Enemy
{
    #region Attack Chances
    /// <summary>
    /// Percent chance that RandomizeAttack picks the jump attack; the roll is 0 to 99, so 0 never
    /// chooses it and 100 always does.
    /// </summary>
    [Range(0, 100)]
    public int i_jumpAttackChance;

    /// <summary>
    /// Overwritten on every update with 100 minus the jump chance, so a value set in the Inspector
    /// does not persist.
    /// </summary>
    [Range(0, 100)]
    public int i_normalAttackChance;

    /// <summary>
    /// Share of the reaction rolls (when hit, or when the target attacks nearby) that switches to
    /// the jump attack; it is tested first in both roll orders.
    /// </summary>
    [Range(0, 100)]
    public int i_jumpAttackChanceInDodge;

    /// <summary>
    /// Clamped on every update to fit in what the jump share leaves; only the hit reaction reads
    /// it, where it selects the normal attack.
    /// </summary>
    [Range(0, 100)]
    public int i_normalAttackChanceInDodge;

    /// <summary>
    /// Clamped after the normal share; a block roll presses block only if the target is within
    /// f_blockDistance and in the lane, faces this enemy, and the block cooldown has run out.
    /// </summary>
    [Range(0, 100)]
    public int i_blockChanceInDodge;

    /// <summary>
    /// Derived, not set: whatever the three in-dodge shares leave of 100, e.g. 20, 50 and 20 leave
    /// 10. Only the reaction to the target's attack reads it.
    /// </summary>
    [Range(0, 100)]
    public int i_dodgeChance;
    #endregion

    #region Behavior Vars
    /// <summary>
    /// Largest vertical gap, in world units, that still counts as the target's lane for attacking
    /// and blocking; the test is inclusive.
    /// </summary>
    public float f_attackLaneMargin = 0.1f;

    /// <summary>
    /// Normal attack hysteresis: the enemy starts punching once it is horizontally closer than the
    /// min distance, and keeps punching while closer than the max.
    /// </summary>
    public float f_maxNormalAttackDistance = 0.4f;

    public float f_minNormalAttackDistance = 0.3f;

    /// <summary>
    /// Horizontal gap under which a grounded, jump-attacking enemy in the target's lane presses
    /// jump; with 0.8, a gap of 0.5 jumps and a gap of 0.9 keeps walking.
    /// </summary>
    public float f_distanceToMakeJump = 0.8f;

    /// <summary>
    /// Horizontal gap, on either side, under which a block may be chosen.
    /// </summary>
    public float f_blockDistance = 1.0f;

    /// <summary>
    /// Seconds that block stays held once chosen; when this runs out, the enemy switches to a
    /// full-length dodge.
    /// </summary>
    public float f_timeToStayInBlock = 1.0f;

    /// <summary>
    /// Cooldown in seconds, started when a held block is released. No new block can be chosen until
    /// it ends, unless the enemy is already in the BLOCK state.
    /// </summary>
    public float f_timeToAuthorizeNextBlock = 1.0f;

    public float f_blockLane = 0.2f;
    #endregion

    /// <summary>
    /// Walk speeds captured in Start; ModifyVelocity(false) writes them back after a Block event
    /// has zeroed them.
    /// </summary>
    float f_originalHorizontalVelocity;
    float f_originalVerticalVelocity;
    /// <summary>
    /// Stay countdown in seconds; while it is above zero the enemy idles and returns early from
    /// each update.
    /// </summary>
    float f_currentStayTime;
    /// <summary>
    /// Remaining dodge time; zero means no dodge timer is running.
    /// </summary>
    float f_currentDodgeTime;
    /// <summary>
    /// True when the previous update pressed punch. It widens the normal attack range to the max
    /// distance, and it also mirrors the punch while airborne in a jump attack.
    /// </summary>
    bool b_makeAttack;
    /// <summary>
    /// Whether the previous normal-attack update had not yet reached range. Walking is allowed only
    /// when this is true, so after leaving range the enemy waits one update before stepping.
    /// </summary>
    bool b_enableMovement;
    /// <summary>
    /// True while grounded; it is cleared when jump is pressed, so the jump direction stays locked
    /// until the enemy lands.
    /// </summary>
    bool b_enableAirMovement = true;
    bool b_makeJumpAttack;
    bool b_lastJumpDirectionIsRight;
    /// <summary>
    /// Both block timers count down to zero, and zero means inactive.
    /// </summary>
    float f_currentTimeToEnableNextBlock;
    float f_currentTimeToStayInBlock;
    /// <summary>
    /// Whether block was held on the previous update in the BLOCK state, used to detect the update
    /// on which block is released.
    /// </summary>
    bool b_lastFrameBlock;
    /// <summary>
    /// Set once the vertical dodge direction has been rolled, so a single dodge keeps a single
    /// direction; cleared whenever a new dodge may start.
    /// </summary>
    bool b_lockedDodge;
    bool b_upDodge;

    void Start()
    {
        // Animation frame events drive walk speed changes through AnimationTrigger.
        controller_this.playerAnim_animation.sprAnim_anim.AnimationEventTriggered += AnimationTrigger;

        // Saved before any Block event can zero them, since these are the values restored later.
        f_originalHorizontalVelocity = controller_this.info_movement.f_walkHorizontalVelocity;
        f_originalVerticalVelocity = controller_this.info_movement.f_walkVerticalVelocity;

        // Rolls the first attack type, so b_makeJumpAttack is set before the first update.
        RandomizeAttack();
    }

    #region Event Triggers
    /// <summary>
    /// Handles frame events from this enemy's animator: a Block frame zeroes walk speed, and an
    /// Authorize frame restores it and plays a jump sound. Other event strings are ignored.
    /// </summary>
    public void AnimationTrigger(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNum)
    {
        tk2dSpriteAnimationFrame frame = clip.GetFrame(frameNum);

        if (frame.eventInfo == "Block")
        {
            ModifyVelocity(true);
        }
        else if (frame.eventInfo == "Authorize")
        {
            ModifyVelocity(false);
            controller_this.PlaySound(controller_this.info_audio.list_jump);
        }
    }
    #endregion

    /// <summary>
    /// Switches the controller's walk speeds between zero and the values saved in Start; both axes
    /// always change together.
    /// </summary>
    void ModifyVelocity(bool makeZero)
    {
        if (makeZero)
        {
            controller_this.info_movement.f_walkHorizontalVelocity = 0.0f;
            controller_this.info_movement.f_walkVerticalVelocity = 0.0f;
        }
        else
        {
            controller_this.info_movement.f_walkHorizontalVelocity = f_originalHorizontalVelocity;
            controller_this.info_movement.f_walkVerticalVelocity = f_originalVerticalVelocity;
        }
    }

    /// <summary>
    /// Integer Random.Range excludes its upper bound and returns 0 to 99, so a chance of 30 matches
    /// 30 of the 100 values.
    /// </summary>
    void RandomizeAttack()
    {
        b_makeJumpAttack = (Random.Range(0, 100) < i_jumpAttackChance) ? true : false;
    }

    /// <summary>
    /// Builds this update's simulated input. The flags are cleared first, so only the branch
    /// reached on this call sets any, and the early returns leave the rest cleared.
    /// </summary>
    protected override void NoUserUpdateInput()
    {
        // While idle, the action timer accumulates frame time; each time it passes
        // f_baseTimeToChangeAction it resets and allows one more reaction roll.
        if (GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.IDLE)
        {
            f_currentTimeToChangeAction += GlobalUtils.GetFrameTime();
            if (f_currentTimeToChangeAction > f_baseTimeToChangeAction)
            {
                f_currentTimeToChangeAction = 0.0f;

                SetAuthorizeNewDodgeAction(true);
            }
        }

        // Clamps the in-dodge shares in order so that jump, normal, block and dodge add up to 100.
        // Example: shares 20, 50 and 40 leave 80 after jump; normal stays 50, block is cut to 30,
        // and dodge gets 0.
        int _remainingChance = 100 - i_jumpAttackChance;
        this.i_normalAttackChance = _remainingChance;

        _remainingChance = 100 - i_jumpAttackChanceInDodge;
        if (i_normalAttackChanceInDodge > _remainingChance)
        {
            i_normalAttackChanceInDodge = _remainingChance;
        }
        _remainingChance -= i_normalAttackChanceInDodge;
        if (i_blockChanceInDodge > _remainingChance)
        {
            i_blockChanceInDodge = _remainingChance;
        }
        _remainingChance -= i_blockChanceInDodge;

        i_dodgeChance = _remainingChance;

        // Any directional input from the previous update disables the walk test before the flags
        // are cleared; only the stay branch enables it again.
        if (UpPressed || DownPressed || LeftPressed || RightPressed)
        {
            controller_this.DisableWalkTest(true);
        }

        UpPressed = false;
        DownPressed = false;
        LeftPressed = false;
        RightPressed = false;
        BlockPressed = false;
        PunchDown = false;
        JumpDown = false;

        // A dead enemy drops its target and stays in void, with all input flags left cleared.
        if (controller_this.GetPlayerDead())
        {
            ClearTarget();
            InHunt = false;
            InVoid = true;

            return;
        }

        // Offset from the target's ground reference to this enemy: positive x means the enemy is
        // to the right, positive y means above. Without a target it stays zero, so every sign test
        // below fails.
        Vector3 _distance = Vector3.zero;
        if (GetTarget() != null)
        {
            _distance = transform.position - GetTarget().controller_target.GetGroundReference();

            // Only enemies that the target lists as hunters leave void; otherwise InVoid keeps its
            // previous value.
            if (GetTarget().EnemyHuntTarget(this))
            {
                InVoid = false;
            }
        }
        else
        {
            InVoid = true;
        }

        // Faces the target, except while captured, hurt, recovering, stunned, blocking or
        // airborne, when facing is left as it is; it is also unchanged when x is exactly zero.
        if (controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.CAPTURED &&
            controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.CAPTURED_HIT &&
            controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.CAPTURED_THROW &&
            controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.RECEIVE_DAMAGE &&
            controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.RECOVERY &&
            controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.STUN &&
            controller_this.GetPlayerState() != PlayerController.PLAYER_STATES.BLOCK &&
            !controller_this.InAir())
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

        // Block is possible when the horizontal gap is under f_blockDistance on either side. With
        // 1.0, an x of 0.7 or -0.7 qualifies, 1.2 does not, and an x of zero never does.
        bool _enableBlock = false;
        if (_distance.x > 0.0f)
        {
            if (_distance.x - f_blockDistance < 0.0f)
            {
                _enableBlock = true;
            }
        }
        else if (_distance.x < 0.0f)
        {
            if (_distance.x + f_blockDistance > 0.0f)
            {
                _enableBlock = true;
            }
        }

        // When a held block times out, the enemy leaves any stay and starts a full-length dodge.
        if (f_currentTimeToStayInBlock > 0.0f)
        {
            f_currentTimeToStayInBlock -= GlobalUtils.GetFrameTime();

            if (f_currentTimeToStayInBlock < 0.0f)
            {
                f_currentTimeToStayInBlock = 0.0f;
                InStay = false;

                f_currentStayTime = 0.0f;
                InDodge = true;
                f_currentDodgeTime = f_maxDodgeTime;
            }
        }

        // The block cooldown counts down and clamps at zero, so the <= 0 tests below succeed.
        if (f_currentTimeToEnableNextBlock > 0.0f)
        {
            f_currentTimeToEnableNextBlock -= GlobalUtils.GetFrameTime();

            if (f_currentTimeToEnableNextBlock < 0.0f)
            {
                f_currentTimeToEnableNextBlock = 0.0f;
            }
        }

        // Outside the walk clip the saved speeds are restored, so a zero set by a Block event
        // cannot outlast the walk animation.
        if (controller_this.playerAnim_animation.GetAnimator().CurrentClip.name != controller_this.info_basicAnimations.str_walkAnimation)
        {
            ModifyVelocity(false);
        }

        InStay = false;
        if (f_currentStayTime > 0.0f)
        {
            // The equality holds only on the first update after a stay starts, because the
            // countdown has not yet been decremented, so the attack type is rerolled once per
            // stay.
            if (f_currentStayTime == f_stayTime)
            {
                RandomizeAttack();
            }

            InStay = true;
            f_currentStayTime -= GlobalUtils.GetFrameTime();

            if (f_currentStayTime <= 0.0f)
            {
                f_currentStayTime = 0.0f;
                InStay = false;
            }
        }

        // While staying: hunting stops, walking is enabled again, a fresh reaction roll is
        // allowed, and the next dodge gets a new direction. No movement flags are set.
        if (InStay)
        {
            InHunt = false;
            controller_this.DisableWalkTest(false);

            SetAuthorizeNewDodgeAction(true);
            b_lockedDodge = false;

            return;
        }

        // Three or more hits reset the counter and allow another reaction roll even before the
        // action timer fires.
        if (controller_this.GetDamageCount() >= 3)
        {
            SetAuthorizeNewDodgeAction(true);
            controller_this.SetDamageCount(0);
            b_lockedDodge = false;
        }

        // Reaction to being hit, at most once per authorization. The roll splits into jump attack,
        // normal attack, block or dodge, in that order; shares of 20, 50, 20 and 10 map to 0-19,
        // 20-69, 70-89 and 90-99.
        if (controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.RECEIVE_DAMAGE &&
            AuthorizeNewDodgeTest())
        {
            SetAuthorizeNewDodgeAction(false);

            int rand = Random.Range(0, 100);
            if (rand < i_jumpAttackChanceInDodge)
            {
                b_makeJumpAttack = true;
            }
            else if (rand < i_jumpAttackChanceInDodge + i_normalAttackChanceInDodge)
            {
                b_makeJumpAttack = false;
            }
            else if (rand < i_jumpAttackChanceInDodge + i_normalAttackChanceInDodge + i_blockChanceInDodge)
            {
                // Blocks only when the target faces this enemy: the enemy is on the right and the
                // target looks right, or the enemy is on the left and the target looks left.
                if (_enableBlock && Mathf.Abs(_distance.y) <= f_attackLaneMargin)
                {
                    if (f_currentTimeToEnableNextBlock <= 0.0f ||
                        controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.BLOCK)
                    {
                        if (_distance.x > 0.0f && GetTarget().controller_target.PlayerLookingToRight())
                        {
                            f_currentTimeToStayInBlock = f_timeToStayInBlock;
                            BlockPressed = true;
                        }
                        else if (_distance.x < 0.0f && !GetTarget().controller_target.PlayerLookingToRight())
                        {
                            f_currentTimeToStayInBlock = f_timeToStayInBlock;
                            BlockPressed = true;
                        }
                    }
                }
            }
            else
            {
                // A dodge from a hit also abandons the target: if this enemy is a listed hunter,
                // it removes itself from the list and becomes void.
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
            // While captured, recovering or stunned, the enemy releases the target, stops dodging,
            // and allows a new roll for later.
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
                // Not a listed hunter, so the enemy keeps a ring around the target. Closer than
                // f_voidDodgeDistance and within f_voidMargin vertically, it walks away on both
                // axes; farther than f_voidHuntDistance, it walks toward the target; in between,
                // it starts a stay.
                InDodge = true;
                if (_distance.magnitude < f_voidDodgeDistance && Mathf.Abs(_distance.y) <= f_voidMargin)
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
                // A reaction to the target's attack needs the same lane, a gap within
                // f_dodgeDistance, a grounded enemy and an authorized roll. Here the order is jump
                // attack, dodge, block, then a normal attack for the remainder.
                if (GetTarget().controller_target.GetPlayerState() == PlayerController.PLAYER_STATES.ATTACK &&
                    _sameLane &&
                    _distance.magnitude <= f_dodgeDistance &&
                    !controller_this.InAir() && AuthorizeNewDodgeTest())
                {
                    SetAuthorizeNewDodgeAction(false);

                    int rand = Random.Range(0, 100);
                    if (rand < i_jumpAttackChanceInDodge)
                    {
                        b_makeJumpAttack = true;
                    }
                    else if (rand < i_jumpAttackChanceInDodge + i_dodgeChance)
                    {
                        // A running dodge timer is kept; only an idle one is refilled.
                        if (f_currentDodgeTime == 0.0f)
                        {
                            f_currentDodgeTime = f_maxDodgeTime;
                        }

                        // The dodge starts only if the target faces this enemy; otherwise the roll
                        // is spent with no effect.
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
                    else if (rand < i_jumpAttackChanceInDodge + i_dodgeChance + i_blockChanceInDodge)
                    {
                        if (_enableBlock && Mathf.Abs(_distance.y) <= f_attackLaneMargin)
                        {
                            if (f_currentTimeToEnableNextBlock <= 0.0f ||
                                controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.BLOCK)
                            {
                                if (_distance.x > 0.0f && GetTarget().controller_target.PlayerLookingToRight())
                                {
                                    f_currentTimeToStayInBlock = f_timeToStayInBlock;
                                    BlockPressed = true;
                                }
                                else if (_distance.x < 0.0f && !GetTarget().controller_target.PlayerLookingToRight())
                                {
                                    f_currentTimeToStayInBlock = f_timeToStayInBlock;
                                    BlockPressed = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        b_makeJumpAttack = false;
                    }
                }

                // Holding logic: block stays held while the hold timer runs or while the enemy is
                // airborne. On the update where block is released, the cooldown starts and the
                // hold ends.
                if (controller_this.GetPlayerState() == PlayerController.PLAYER_STATES.BLOCK)
                {
                    if (f_currentTimeToStayInBlock > 0.0f || controller_this.InAir())
                    {
                        BlockPressed = true;
                    }
                    else
                    {
                        BlockPressed = false;
                    }

                    if (b_lastFrameBlock && !BlockPressed)
                    {
                        f_currentTimeToEnableNextBlock = f_timeToAuthorizeNextBlock;
                        f_currentTimeToStayInBlock = 0.0f;
                    }

                    b_lastFrameBlock = BlockPressed;
                }

                // The vertical dodge direction is chosen 50/50 once per dodge and kept until
                // b_lockedDodge is cleared.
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

                    // Backs away horizontally; an x of zero counts as the left side.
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

                    // Sidesteps vertically only while still near the target's lane, so the
                    // sidestep stops once the gap passes f_dodgeLaneMargin.
                    if (Mathf.Abs(_distance.y) <= f_dodgeLaneMargin)
                    {
                        DownPressed = !b_upDodge;
                        UpPressed = b_upDodge;
                    }

                    // When the dodge timer expires, a stay starts.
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

                    // If the target faces away, the dodge ends at once with no stay.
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

                    // Leaving f_dodgeDistance ends the dodge with a stay; this check runs last, so
                    // it overrides the cancel above.
                    if (_distance.magnitude >= f_dodgeDistance)
                    {
                        f_currentStayTime = f_stayTime;
                        InDodge = false;
                    }
                }
                else if (GetTarget().controller_target.GetPlayerState() == PlayerController.PLAYER_STATES.STUN ||
                    GetTarget().controller_target.GetPlayerState() == PlayerController.PLAYER_STATES.RECOVERY)
                {
                    // Target stunned or recovering: back off until f_targetKODistance, then stay
                    // and return; near its lane, also step vertically away.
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
                    // Dead target: leave its hunter list and become void.
                    InHunt = false;
                    GetTarget().RemoveEnemy(this);
                    SetTarget(null);
                    InVoid = true;
                }
                else
                {
                    // Jump attack: align lanes only while grounded, walk toward the target, jump
                    // once within f_distanceToMakeJump in the lane, and punch while airborne.
                    if (b_makeJumpAttack)
                    {
                        InWalkBack = false;
                        InHunt = true;

                        if (!_sameLane && !controller_this.InAir())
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

                        // The enemy is on the right, so its approach moves left. The jump
                        // direction is recorded only while air movement is enabled, so it freezes
                        // at the jump.
                        if (_distance.x > 0.0f)
                        {
                            if (b_enableAirMovement)
                            {
                                b_lastJumpDirectionIsRight = false;
                            }

                            // In the air, punch is pressed when InAirborne reports true, and
                            // b_makeAttack mirrors it.
                            if (controller_this.InAir())
                            {
                                if (controller_this.InAirborne())
                                {
                                    PunchDown = true;
                                }

                                b_makeAttack = PunchDown;
                            }
                            else
                            {
                                // Example with 0.8: an x of 0.5 gives -0.3, so jump is pressed and
                                // the direction locks.
                                if (_distance.x - f_distanceToMakeJump < 0.0f && _sameLane)
                                {
                                    JumpDown = true;
                                    b_enableAirMovement = false;
                                }
                                LeftPressed = true;
                            }
                        }
                        else if (_distance.x < 0.0f)
                        {
                            if (b_enableAirMovement)
                            {
                                b_lastJumpDirectionIsRight = true;
                            }

                            if (controller_this.InAir())
                            {
                                if (controller_this.InAirborne())
                                {
                                    PunchDown = true;
                                }

                                b_makeAttack = PunchDown;
                            }
                            else
                            {
                                if (_distance.x + f_distanceToMakeJump > 0.0f && _sameLane)
                                {
                                    JumpDown = true;
                                    b_enableAirMovement = false;
                                }
                                RightPressed = true;
                            }
                        }

                        // Airborne horizontal input is replaced by the locked direction, so the
                        // enemy holds its jump line even after passing the target.
                        if (controller_this.InAir())
                        {
                            if (b_lastJumpDirectionIsRight)
                            {
                                LeftPressed = false;
                                RightPressed = true;
                            }
                            else
                            {
                                LeftPressed = true;
                                RightPressed = false;
                            }
                        }

                        // When GetTouchGround reports true, direction tracking is re-enabled and
                        // the attack type is rolled again.
                        if (controller_this.GetTouchGround())
                        {
                            b_enableAirMovement = true;
                            RandomizeAttack();
                        }
                    }
                    else
                    {
                        // Normal attack with hysteresis between f_minNormalAttackDistance and
                        // f_maxNormalAttackDistance; vertical alignment has no airborne check
                        // here.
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
                            // Example with min 0.3 and max 0.4: at an x of 0.35 with no prior
                            // punch, the enemy walks; at 0.25 it punches; back at 0.35 it keeps
                            // punching, because the max range now applies.
                            bool _distanceReached = false;
                            if (!b_makeAttack)
                            {
                                if (_distance.x - f_minNormalAttackDistance < 0.0f)
                                {
                                    _distanceReached = true;
                                }
                            }
                            else if (_distance.x - f_maxNormalAttackDistance < 0.0f)
                            {
                                _distanceReached = true;
                            }

                            // A punch needs both range and lane; otherwise the enemy walks only if
                            // the previous update had not reached range.
                            if (_distanceReached && _sameLane)
                            {
                                PunchDown = true;
                            }
                            else if(b_enableMovement)
                            {
                                LeftPressed = true;
                            }

                            // Carried to the next update: punching widens the range, and reaching
                            // range blocks the next step.
                            b_makeAttack = PunchDown;
                            b_enableMovement = !_distanceReached;
                        }
                        else if (_distance.x < 0.0f)
                        {
                            // Mirror of the right-hand case with the signs flipped: the gap is
                            // negative, so reaching range means x plus the distance becomes
                            // positive.
                            bool _distanceReached = false;
                            if (!b_makeAttack)
                            {
                                if (_distance.x + f_minNormalAttackDistance > 0.0f)
                                {
                                    _distanceReached = true;
                                }
                            }
                            else if (_distance.x + f_maxNormalAttackDistance > 0.0f)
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
        }
        else
        {
            // No target: reset every behavior flag to void and clear the timers.
            InStay = false;
            f_currentStayTime = 0.0f;
            InDodge = false;
            f_currentDodgeTime = 0.0f;
            InHunt = false;
            InVoid = true;
            InWalkBack = false;
        }
    }
}
