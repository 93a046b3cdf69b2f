using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// All the basic animations that a character can do.
/// </summary>
[System.Serializable]
public class BasicAnimations 
{

    /// <summary>
    /// Animation names are given as plain strings, and an empty name means that slot is left unset.
    /// </summary>
    public string str_idleAnimation;

    public List<string> list_randomIdleAnimations = new List<string>();

    public string str_walkAnimation;

    public string str_walkBackwardsAnimation;

    public string str_runAnimation;

    public string str_prepareToJumpAnimation;

    public string str_jumpAnimation;

    public string str_jumpAirborneAnimation;

    public string str_groundRecovery;

    public string str_blockAnimation;

    public string str_getItemAnimation;

    public string str_stunGroundAnimation;

    public string str_stunAirAnimation;
    
    public string str_stunLoopAnimation;

    /// <summary>
    /// When set, a stunned fighter that lands goes on to the stun loop clip on about 60% of
    /// landings, once its knockdown clip has ended; the stun countdown starts from there.
    /// </summary>
    public bool b_stunAnimationLoop = false;

    public List<string> list_stunRecoveryAnimations = new List<string>();

	public List<string> list_receiveDamageAnimations = new List<string>();

    public string str_deadAir;

    public string str_deadGround;

    public string str_grabFirstAnimation;

    public string str_grabAnimation;

    public string str_grabReleaseAnimation;

    public string str_capturedAnimation;

    public string str_capturedHorizontalAnimation;

    public string str_capturedVerticalAnimation;

    public string str_capturedHitAnimation;

    public string str_specialStartAnimation;

    public string str_specialEndAnimation;
}

/// <summary>
/// Thumbnail sprites for a character, picked by HP band and chosen at random on damage, looked up
/// by name in a 2D Toolkit sprite collection.
/// </summary>
[System.Serializable]
public class Thumbs 
{
    /// <summary>
    /// Sprite collection with thumbs for the character
    /// </summary>
    public tk2dSpriteCollectionData collectionData_thumbDatas;

    /// <summary>
    /// The base life for the logic of high power hp.
    /// </summary>
    public float f_highHPBase;

    /// <summary>
    /// The base life for the medium power hp.
    /// </summary>
    public float f_mediumHPBase;

    /// <summary>
    /// Name in the sprite collection for high hp life.
    /// </summary>
    public string str_hpHigh;

    /// <summary>
    /// Name in the sprite collection for the medium life.
    /// </summary>
    public string str_hpMedium;

    /// <summary>
    /// Name in the sprite collection for the lower hp life.
    /// </summary>
    public string str_hpLower;

    /// <summary>
    /// Name in the sprite collectoin for the the character when it is dead.
    /// </summary>
    public string str_death;

    /// <summary>
    /// Name in the sprite collection for the damage the character receives. A random will be used for taken the frame every time the character receives damage.
    /// </summary>
    public List<string> list_damage = new List<string>();

    /// <summary>
    /// Returns false when there is no collection, and false when the name has no sprite definition
    /// in it.
    /// </summary>
    public bool CheckValidSprite(string sprite)
    {
        if (collectionData_thumbDatas != null )
        {
            if (collectionData_thumbDatas.GetSpriteDefinition(sprite) != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }


    /// <summary>
    /// Returns string.Empty when list_damage is empty, the only entry when it has one, and
    /// otherwise a random entry.
    /// </summary>
    public string GetDamageThumb()
    {
        // The seed is the real time in milliseconds, so two calls in the same millisecond return
        // the same entry.
        System.Random r = new System.Random((int)(Time.realtimeSinceStartup * 1000));

       
        string ret = string.Empty;

        if( list_damage.Count > 1 )
        {
            
            // The upper bound of Next is exclusive, so with 3 entries the index is 0, 1 or 2.
            int rand = r.Next(0, list_damage.Count);
            ret = list_damage[rand];
            
        }
        else if (list_damage.Count == 1)
        {
            ret = list_damage[0];
        }

        return ret;
        
    }

}


/// <summary>
/// Contains all the different attacks that a character can make.
/// </summary>
[System.Serializable]
public class Attacks
{
    /// <summary>
    /// The basic punch of the character, when there are no combos or something.
    /// </summary>
    public AttackInfo attackInfo_commonPunch;
    /// <summary>
    /// The basic kick of the character, when there are no combos or something.
    /// </summary>
    public AttackInfo attackInfo_commonKick;
    
    /// <summary>
    /// Description of the character's jump attack.
    /// </summary>
    public AttackInfo attackInfo_jumpAttack;
    
    /// <summary>
    /// Description of the character's blitz attack.
    /// </summary>
    public AttackInfo attackInfo_blitz;
    
    /// <summary>
    /// Description of the character's grab attack.
    /// </summary>
    public AttackInfo attackInfo_grabNormal;
    
    /// <summary>
    /// Description of the character's grab forward attack.
    /// </summary>
    public AttackInfo attackInfo_grabForward;

    /// <summary>
    /// Description of the character's grab attack back.
    /// </summary>
    public AttackInfo attackInfo_grabBack;

    /// <summary>
    /// Description of the character's special attack.
    /// </summary>
    public AttackInfo attackInfo_special;
    
    
    /// <summary>
    /// All the characters combials classified for the different execution levels.
    /// </summary>
    public Combos combos_combos;
   
}

/// <summary>
/// Contains all the information and data about the life of the character.
/// </summary>
[System.Serializable]
public class LifeInfo
{
    /// <summary>
    /// Character's total life.
    /// </summary>
    public float f_totalLife;
    /// <summary>
    /// The total stun the character can support without go to the ground.
    /// Momentarily not in use. Uses the total life instead.
    /// </summary>
    public float f_totalStunSupported;

}

/// <summary>
/// Inspector data for a character's special power.
/// </summary>
[System.Serializable]
public class SpecialInfo
{
    /// <summary>
    /// Power for Special.
    /// </summary>
    public float f_power;
}


/// <summary>
/// How a character moves and recovers when it is hit, stunned, blocking or killed. Each field with
/// a Range attribute is limited to 0.01 to 1 in the inspector only. Code can still write any value.
/// </summary>
[System.Serializable]
public class DamageInfo
{

	/// <summary>
	/// Fall velocity from the air when the player receives damage.
	/// </summary>
	public float f_damageFallVelocity;

	/// <summary>
	/// Drag for damage, when the player is on the ground and authorized for like a slide. Not in use.
	/// </summary>
	[Range( 0.01f, 1.0f)]
	public float f_damageDrag;

	/// <summary>
	/// The real drag when the player receives damage and touches the ground, it's value goes from 0 to f_damageDrag
	/// Not in Use.
	/// </summary>
	public float f_damageRealDragMin;

	/// <summary>
	/// The block factor for horizontal velocity.
	/// When the player is blocking the other player hits, like un special move, the horizontal velocity will be
	/// it's normal velocity * this value.
	/// </summary>
    [Range(0.01f, 1.0f)]
    public float f_blockHorizontalFactor;

	/// <summary>
	/// The block factor for vertical velocity.
	/// When the player is blocking, the vertical velocity will be normal velocity * this value.
	/// Not in Use.
	/// </summary>
    [Range(0.01f, 1.0f)]
    public float f_blockVerticalFactor;

	/// <summary>
	/// The time to recovery from normal damage.
	/// </summary>
    public float f_timeToRecoveryFromDamage;

	/// <summary>
	/// The time to recover from stun.
	/// </summary>
    public float f_timeToRecoveryFromStun;

    /// <summary>
    /// How much time the player keeps unable to hit again when receive a hit.
    /// </summary>
	public float f_invincibilityTime;

    /// <summary>
	/// Horizontal velocity when the player receives damage from player's special attack.
    /// </summary>
    public float f_defaultHorizontalStunVelocity;

    /// <summary>
	/// Lower horizontal velocity when the player receives damage from player's special attack. Not in Use.
    /// </summary>
    public float f_defaultHorizontalStunMinVelocity;

	/// <summary>
	/// Horizontal drag when the player receives stun... It's basically the slide the player makes on the ground. Not in USE.
	/// </summary>
    [Range(0.01f, 1.0f)]
    public float f_defaultHorizontalStunDrag;

	/// <summary>
	/// Minimal drag for the player when recieves stun from a special hit. Not in Use.
	/// </summary>
    public float f_defaultHorizontalStunMinDrag;

	/// <summary>
	/// How much velocity the player will fall when received stun from a special move.
	/// </summary>
    public float f_defaultVerticalStunVelocity;

	/// <summary>
	/// Time to wait until let the player from being recycled.
	/// </summary>
    public float f_deadTimeToDestroy;

    /// <summary>
	/// Horizontal velocity when the player receives a hit that makes it "DIE".
    /// </summary>
    public float f_horizontalDeadVelocity;

    /// <summary>
	/// Minimal horizontal velocity when the player receives a hit that makes it "DIE".
    /// </summary>
    public float f_horizontalDeadMinVelocity;

	/// <summary>
	/// Horizotal drag when the player receives a hit that makes it "DIE".
	/// </summary>
    [Range(0.01f, 1.0f)]
    public float f_horizontalDeadDrag;

    /// <summary>
	/// Minimal drag when the player receives a hit that makes it "DIE".
    /// </summary>
    public float f_horizontalDeadMinDrag;

	/// <summary>
	/// Vertical velocity resistance when the player receives a hit that makes it "DIE". Obsolete.
	/// </summary>
    public float f_verticalDeadVelocity;

}

/// <summary>
/// Keeps all the information related to grabs that the player can make to other players and vice versa.
/// </summary>
[System.Serializable]
public class GrabInfo
{
	/// <summary>
	/// Total grab hits the player makes to the other player when it is capture and the user presses a key.
	/// The hits animation starts in int. 0.
	/// </summary>
    public int i_totalGrabHits;
	
	/// <summary>
	/// After capture the player, how much time will wait for the other player user to hit a key. Obsolete no more time depends upon player's speech, now
	/// depends on the i_totalMovesToBreakCapture.
	/// </summary>
    public float f_timeToBreakGrab;
	
	/// <summary>
	/// After an amount time, the grababble player will wait for the captured player to do something like press a button. If not does something, the grababble
	/// player wil leave the captured player, and the captured player will receive an hit.
	/// Obsolete not more time, now There is a value i_totalMovesToBreakCapture.
	/// </summary>
    public int i_totalMovesToBreakCapture;

    /// <summary>
    /// For the grabbable player, the position for the captured player sprite relation to parents tranform, in this case the sprite collection name.
    /// </summary>
    public string str_grabPositionSpriteNameInCollection = string.Empty;

    /// <summary>
    /// For the captured player, the name of the sprite collection.
    /// </summary>
    public string str_capturedPositionSpriteNameInCollection = string.Empty;

    /// <summary>
    /// For the grabbable player when is capturing the other player, we have to know where is the anchor position in relation to the world.
    /// </summary>
    public Vector3 v3_grabAnchorPosition = Vector3.zero;

    /// <summary>
    /// For the grabbable player, when is capturing the other player, we have to know the rotation of the anchor, so we can get the capturing position relative to the grabbable
    /// player.
    /// </summary>
    public Quaternion quat_grabAnchorRotation = Quaternion.identity;

    /// <summary>
    /// For the captured player, we have to save the anchor position in the local space.
    /// </summary>
    public Vector3 v3_capturedAnchorPosition = Vector3.zero;
    
    /// <summary>
    /// For the captured player, we have to save the rotation of the anchor taking into consideration the local space.
    /// </summary>
    public Quaternion quat_capturedAnchorRotation = Quaternion.identity;
    
}


/// <summary>
/// Contains all the information about the player jump action.
/// </summary>
[System.Serializable]
public class JumpInfo
{

	/// <summary>
	/// The player's horizontal velocity while jumping. This velocity is relative to the in air horizontal mobility, and apply differently in each axes.
	/// </summary>
    public float f_jumpVelocity;

	/// <summary>
	/// The player's vertical velocity while jumping. This velocity is relative to the in air vertical mobility, and applies diffently in each axes.
	/// </summary>
    public float f_jumpFallVelocity;

	/// <summary>
	/// Drag for each horizontal velocity. Not yet used.
	/// </summary>
    [Range(0.01f, 1.0f)]
    public float f_jumpDrag;

	/// <summary>
	/// Minimal drag for each horizontal velocity. Not yet used.
	/// </summary>
    public float f_jumpRealDragMin;

	/// <summary>
	/// Means if with, rather than recovery or land, the player does another thing, like an attack.
	/// This allows an smallest the lag.
	/// When enable the player make recovery from land, when disable the player can do other actions from land.
	/// </summary>
    public bool b_groundRecoveryFromJump;

	/// <summary>
	/// Verifies if the character is authorized to jump.
	/// </summary>
    public bool b_enableJump = true;


	
	/// <summary>
	/// If false goes to jump action when JumpDown is true, else (if true) goes to prepare jump action an the goes to jump action.
	/// </summary>
    public bool b_prepareJump = true;

}

/// <summary>
/// Every relate with the character's movements, whalk, run, and the in air behaviours.
/// </summary>
[System.Serializable]
public class  MovementInfo
{

	/// <summary>
	/// The player's horizontal velocity when it is walking on the ground, so or less 4.
	/// </summary>
    public float f_walkHorizontalVelocity;

	/// <summary>
	/// The player's vertical velocity when is walking  on the ground, so or less 4.
	/// </summary>
    public float f_walkVerticalVelocity;

    

	/// <summary>
	/// The player's horizontal velocty when it is running on the ground, this have to be bigger than the walk.
	/// </summary>
    public float f_runHorizontalVelocity;

	/// <summary>
	/// The player's vertical velocity when is running on the ground, this have to be bigger than the walk.
	/// </summary>
    public float f_runVerticalVelocity;


	/// <summary>
	/// Multiplies the player's f_walkHorizontalVelocity when, the player is hitting, jumping or doing something like.
	/// </summary>
    public float f_inAirHorizontalMobility;

    /// <summary>
    /// Multiplies the player's f_walkVerticalVelocity when, the player is hitting, jumping or doing something like.
    /// </summary>
    public float f_inAirVerticalMobility;

    
	/// <summary>
	/// Multiplies the player's f_walkVerticalVelocity when, the player is hitting, jumping or doing something like,
	/// when the player is running.
	/// </summary>
    public float f_inAirRunningHorizontalMobility;

	/// <summary>
	/// Multiplies the player's f_walkVerticalVelocity when, the player is hitting, jumping or doing something like,
	/// when the player is running.
	/// </summary>
    public float f_inAirRunningVerticalMobility;

	/// <summary>
	/// For walking there are a zone closer or a zone most far from the enemy, this values permit the character to know
	/// if it have to get closer or if it have to go far from the other player's when it hits the stick.
	/// </summary>
    public float f_upperLimitToWalk;


	/// <summary>
	/// For walking there are a zone closer or a zone most far from the enemy, this values permit the character to know
	/// if it have to get closer or if it have to go far from the other player's when it hits the stick.
	/// </summary>
    public float f_lowerLimitToWalk;
}

/// <summary>
/// All the audios that can be sounding in the character.
/// </summary>
[System.Serializable]
public class AudioInfo 
{
    /// <summary>
    /// Each list holds the clips to pick from for one event. An empty list means nothing plays for
    /// that event.
    /// </summary>
    public List<AudioClipPlus> list_jump = new List<AudioClipPlus>();

    public List<AudioClipPlus> list_land = new List<AudioClipPlus>();

    public List<AudioClipPlus> list_receiveHit = new List<AudioClipPlus>();

    public List<AudioClipPlus> list_death = new List<AudioClipPlus>();

    public List<AudioClipPlus> list_getPoints = new List<AudioClipPlus>();

    public List<AudioClipPlus> list_getFood = new List<AudioClipPlus>();
}

/// <summary>
/// Each character has 3 different anchors points, that we have to know in case we make capture animations or somthing, and we'll need to know 
/// the world position of the special point of interest, the lower left, upper right and the center.
/// This is a struct like, just has the variables.
/// </summary>
[System.Serializable]
public class PlayerAnchors
{
    /// <summary>
    /// The lower left anchor in world position.
    /// </summary>
    public Vector3 v3_lowerLeftAnchor; // In World Position.

    /// <summary>
    /// The upper right anchor in world position.
    /// </summary>
    public Vector3 v3_upperRightAnchor; // In World Position.

    /// <summary>
    /// The center anchor in world position.
    /// </summary>
    public Vector3 v3_centerAnchor; // In World Position.
}

/// <summary>
/// Inspector description of one attack: its animation, damage, stun, sounds, hit timing and
/// knockback. Fields marked with animation events are meant to be set from animation event data.
/// </summary>
[System.Serializable]
public class AttackInfo
{
    /// <summary>
    /// The order of these values fixes the integers Unity stores for them in serialized data, so
    /// new values go at the end.
    /// </summary>
    public enum ATTACK_TYPE
    {
        NONE,
        PUNCH,
        KICK,
        SPECIAL
    }

    /// <summary>
    /// The same rule applies here: reordering changes what serialized data loads as.
    /// </summary>
    public enum DIRECTION
    {
        UP,
        DOWN,
        FORWARD,
        BACK
    }

    /// <summary>
    /// Attack type. Useful for know if the attack can be interrupted by an attack with more priority. Not in Use.
    /// </summary>
    public ATTACK_TYPE enum_attackType;

    /// <summary>
    /// The animation name for the attack. This is the animation that the attack will execute.
    /// </summary>
    public string str_attackAnimationName;

     
    
    /// <summary>
    /// The animation name for the visual effect. Optional and only works for special moves.
    /// </summary>
    public string str_attackVisualEffect;


    /// <summary>
    /// The damage the attack does to enemy. The correct will be once damage the enemy's hp and them, check the states.
    /// </summary>
    public float f_damage;

    /// <summary>
    /// Permits or not, override the default enemy's setting, until the defaults value are restored after stun reception.
    /// </summary>
    public bool b_forceStun;

    /// <summary>
    /// If b_forceStun is true, describes the time the enemy will suffer the reception of stun, else, will not be used.
	/// IN ANIMATION EVENTS - FRAME TIME
    /// </summary>
    public float f_stun;

    /// <summary>
    /// If true the camera shakes when the attack hits.
    /// </summary>
    public bool b_shakeCam;

    /// <summary>
    /// Sounds like permits or not override the voice with random sounds, when attack. (attacker)
    /// </summary>
    public bool b_forceVoice;
    
    /// <summary>
    /// If is not null, or has at least one, the random choice will be made between all the clips in the list, else any sound will be heard.
    /// </summary>
    public List<AudioClipPlus> list_voice = new List<AudioClipPlus>();

    /// <summary>
    /// If is not null, or has at least one, the random choice will be made between all the clips in the list, else any sound will be heard.
    /// </summary>
    public List<AudioClipPlus> list_swipes = new List<AudioClipPlus>();

    /// <summary>
    /// If is not null, or has at least one, the random choice will be made between all the clips in the list, else any sound will be heard.
    /// </summary>
    public List<AudioClipPlus> list_hit = new List<AudioClipPlus>();

    /// <summary>
    /// Indicates when activate or deactive the enemy collider, this is how many times depends on the other player if the attack will hit. (attacker)
	/// IN ANIMATION EVENTS - FRAME TIME
    /// </summary>
    public int i_hitPoints;

    /// <summary>
    /// The displacement in +X (with reference to the other player's position), that thw attack will make to the enemy player. (attacker)
	/// IN ANIMATION EVENTS - VIRTUAL DATABASE.
    /// </summary>
    public float f_attackDisplacementInX;

    /// <summary>
    /// The real displacement that the attack makes to the enemy. Minimal values for attack displacement, specially for special moves. Not in Use.
	/// IN ANIMATION EVENTS - VIRTUAL DATABASE.
    /// </summary>
    public float f_attackMinDisplacementInX;

    /// <summary>
    /// The drag of the displacement to the enemy. Not in use. 
	/// IN ANIMATION EVENTS - VIRTUAL DATABASE.
    /// </summary>
    [Range(0.01f, 1.0f)]
    public float f_attackDisplacementDrag;

    /// <summary>
    /// The minimum drag of the displacement to the enemy. When the displacement is traveling to the end, this value will be used. Not in Use.
	/// IN ANIMATION EVENTS - VIRTUAL DATABASE.
    /// </summary>
    public float f_attackMinDisplacementDrag;

    /// <summary>
    /// How much time the enemy is relative approachable to a new attack for make a new combo. (attacker)
	/// IN ANIMATION EVENTS - FRAME TIME
    /// </summary>
    public float f_timeToDisableCombo;


    /// <summary>
    /// A time that can be used for permit the next combo attack to be made before the currently attack finishes, so the attack doesn't need to be displaying
    /// entirely to anwer another attack. This variable is configured in a special editor located in Tools tool bar.
	/// IN ANIMATION EVENTS - VIRTUAL DATABASE.
    /// </summary>
    public float f_timeToEnableNextComboAttack;


    /// <summary>
	/// When the enemy is taken an attack, maybe it needs to slides to another direction, this velocity goes relative to other player's position.
    /// </summary>
    public float f_enemyHorizontalVelocityFromReceivedDamage;

    /// <summary>
	/// When the enemy is taken an attack, maybe it needs to slides to another direction, this velocity goes relative to other player's position.
	/// Minimal velocity when the enemy slides.
    /// </summary>
    public float f_enemyHorizontalMinVelocityFromReceivedDamage;

    /// <summary>
	/// When the enemy is taken an attack, maybe it needs to slides to another direction, this velocity goes relative to other player's position.
	/// Drag for the velocity -> f_enemyHorizontalVelocityFromReceivedDamage
    /// </summary>
    [Range(0.01f, 1.0f)]
    public float f_enemyHorizontalDragFromReceivedDamage;

    /// <summary>
	/// When the enemy is taken an attack, maybe it needs to slides to another direction, this velocity goes relative to other player's position.
	/// Minimal drag for the velocity -> f_enemyHorizontalVelocityFromReceivedDamage
    /// </summary>
    public float f_enemyHorizontalMinDragFromReceivedDamage;

    /// <summary>
	/// When the enemy is taken an attack, maybe it needs to slides to the sky, because it fly, this velocity goes relative..
    /// </summary>
    public float f_enemyVerticalVelocityFromReceivedDamage;

    /// <summary>
    /// Green light for the attacker enable the attack and be able to hit the other player. Obsolete. Currently all the attacks are activate.
    /// </summary>
    public bool b_attackEnabled = true;

    /// <summary>
    /// Permit what directions can the attack be valid and can be executed. Not in use. All the attacks at that momento can be executed in the 4 directions, UP, DOWN, LEFT and RIGHT.
    /// </summary>
    public List<DIRECTION> list_directions = new List<DIRECTION>();

    /// <summary>
    /// If the combos are not enabled the attack can't be used like combined attack, always will be used like single attack. See Combo system for knowing how works.
    /// </summary>
    public bool b_authorizeCombo = true;

}

/// <summary>
/// Each character has combos...
/// </summary>
[System.Serializable]
public class Combos
{
    /// <summary>
    /// All the combos this character has.
    /// </summary>
    public List<ComboList> list_combos = new List<ComboList>();
}

/// <summary>
/// One combo, given as an ordered list of attacks.
/// </summary>
[System.Serializable]
public class ComboList
{
    public List<AttackInfo> list_attacks = new List<AttackInfo>();
}
