/*
 * Routes Unity trigger contacts from one box of a fighter to that fighter's PlayerController,
 * based on the role set in enum_colliderType. When the other object carries a PlayerColliderInfo
 * of a different fighter, active roles check lane and state and turn contact with a BODY box into
 * a hit, or contact with a CAPTURE_AREA box into a grab. Contacts with items, item containers and
 * movement areas give pickup authorization, item catches, container hits, and ground and wall area
 * registration. OnTriggerExit reverses the FOOT and GROUND_REFERENCE effects of OnTriggerEnter, so
 * the controller gets matching add and remove calls. Start puts the object on the
 * "Combat_Colliders" layer and gives active roles a kinematic Rigidbody.
 */
using UnityEngine;

public class PlayerColliderInfo : MonoBehaviour
{
	/// <summary>
	/// Lane tolerance passed to CheckObjectInLane with the target's ground reference for fighter
	/// hits; container hits use wider local ±0.3 values instead.
	/// </summary>
	private const float f_lowerLane = -0.1f;
	private const float f_upperLane = 0.1f;
	
	/// <summary>
	/// Read only by OnDrawGizmos, for the size of the drawn cubes.
	/// </summary>
	public BoxCollider collider_boxCollider;
  /// <summary>
  /// Selects which trigger branch runs, whether Start adds a Rigidbody, and the gizmo colour.
  /// </summary>
  public COLLIDER_TYPE enum_colliderType;
  /// <summary>
  /// Owner of this box; fighter contacts compare owners so a fighter's boxes never act on each
  /// other.
  /// </summary>
  public PlayerController controller_player;

  private bool b_inUse;

  public bool InUse
  {
    get { return this.b_inUse; }
    set { this.b_inUse = value; }
  }
 
  /// <summary>
  /// Nothing but the ground reference reacts while the game is paused or a special is playing, so
  /// each ground or wall area it leaves was added; with no StageController the checks are skipped
  /// and contacts are processed.
  /// </summary>
  void OnTriggerEnter(Collider collider) 
  {
    // The pause and special gate leaves GROUND_REFERENCE out because OnTriggerExit is never gated;
    // gating only the enter would let areas be removed without having been added.
    if (StageController.Instance() != null && this.enum_colliderType != COLLIDER_TYPE.GROUND_REFERENCE)
    {
      if (StageController.Instance().GamePaused() ||
        StageController.Instance().GetSpecialInAction())
        return;
    }

    // The fighter test comes first: if the other object is a PlayerColliderInfo, no item,
    // container or movement branch is tried for this contact.
    PlayerColliderInfo info_collider = (PlayerColliderInfo)collider.gameObject.GetComponent("PlayerColliderInfo");
    ItemCollect item_collider;
    MovimentationColliderInfo move_collider;
    ItemCollect item;
    ItemContainer box;

    if (info_collider != null)
    {
      // Contacts between two boxes of the same fighter fall through here and do nothing.
      if (info_collider.controller_player != this.controller_player)
      {
        // ALL_HIT strikes any other fighter, player or enemy, unless the target is invincible,
        // stunned or recovering, and only through the target's BODY box.
        if (this.enum_colliderType == COLLIDER_TYPE.ALL_HIT && !info_collider.controller_player.GetPlayerInInvincibilityTime() && info_collider.controller_player.GetPlayerState() != PlayerController.PLAYER_STATES.STUN && info_collider.controller_player.GetPlayerState() != PlayerController.PLAYER_STATES.RECOVERY)
        {
          switch (info_collider.enum_colliderType)
          {
            case COLLIDER_TYPE.BODY:
              // The target's ground reference must be within -0.1 to 0.1 of this fighter's lane,
              // so a target at the right height on the screen but on a different lane is not hit.
              if (this.controller_player.CheckObjectInLane(info_collider.controller_player.GetGroundReference(), f_lowerLane, f_upperLane))
              {
                // The target gets the attacker's last attack info and position; ConfirmHit follows
                // so the attacker also registers that the hit landed.
                info_collider.controller_player.ReceiveHit(this.controller_player.GetLastAttackInfo(), this.controller_player.gameObject.transform.position, this.controller_player);

                this.controller_player.ConfirmHit(info_collider.controller_player);
              }

              break;
          }
        }

        // PLAYER_HIT repeats the ALL_HIT rules but skips targets whose IsEnemy() is true. It is a
        // separate if, not an else, but the role values exclude each other, so only one of these
        // blocks acts.
        if (this.enum_colliderType == COLLIDER_TYPE.PLAYER_HIT && !info_collider.controller_player.GetPlayerInInvincibilityTime() && info_collider.controller_player.GetPlayerState() != PlayerController.PLAYER_STATES.STUN && info_collider.controller_player.GetPlayerState() != PlayerController.PLAYER_STATES.RECOVERY && !info_collider.controller_player.IsEnemy())
        {
          switch (info_collider.enum_colliderType)
          {
            case COLLIDER_TYPE.BODY:
              if (this.controller_player.CheckObjectInLane(info_collider.controller_player.GetGroundReference(), f_lowerLane, f_upperLane))
              {
                info_collider.controller_player.ReceiveHit(this.controller_player.GetLastAttackInfo(), this.controller_player.gameObject.transform.position, this.controller_player);

                this.controller_player.ConfirmHit(info_collider.controller_player);
              }

              break;
          }
        }

        // ENEMY_HIT is the mirror of PLAYER_HIT and only strikes targets that are enemies.
        if (this.enum_colliderType == COLLIDER_TYPE.ENEMY_HIT)
        {
          if (!info_collider.controller_player.GetPlayerInInvincibilityTime() && info_collider.controller_player.GetPlayerState() != PlayerController.PLAYER_STATES.STUN && info_collider.controller_player.GetPlayerState() != PlayerController.PLAYER_STATES.RECOVERY && info_collider.controller_player.IsEnemy())
          {
            switch (info_collider.enum_colliderType)
            {
              case COLLIDER_TYPE.BODY:
                if (this.controller_player.CheckObjectInLane(info_collider.controller_player.GetGroundReference(), f_lowerLane, f_upperLane))
                {
                  info_collider.controller_player.ReceiveHit(this.controller_player.GetLastAttackInfo(), this.controller_player.gameObject.transform.position, this.controller_player);

                  this.controller_player.ConfirmHit(info_collider.controller_player);
                }

                break;
            }
          }
        }
        else if (this.enum_colliderType == COLLIDER_TYPE.CAPTURE_HAND)
        {
          // A grab also needs the target to be on the ground and not already captured by anyone,
          // besides the usual invincibility, stun and recovery checks.
          if (!info_collider.controller_player.GetPlayerInInvincibilityTime() && !info_collider.controller_player.InAir() && info_collider.controller_player.GetPlayerState() != PlayerController.PLAYER_STATES.STUN && info_collider.controller_player.GetPlayerState() != PlayerController.PLAYER_STATES.RECOVERY && !info_collider.controller_player.GetAnyCapturedState())
          {
            switch (info_collider.enum_colliderType)
            {
              case COLLIDER_TYPE.CAPTURE_AREA:                
                // A grabber already holding someone cannot start a second grab.
                if (!this.controller_player.GetAnyGrabState())
                {
                  // An enemy grabber only takes non-enemies, while a player grabber takes anyone:
                  // enemy on enemy does nothing, player on enemy grabs.
                  if (this.controller_player.IsEnemy())
                  {
                    if (!info_collider.controller_player.IsEnemy())
                      this.controller_player.GrabPlayer(info_collider.controller_player);
                  }
                  else
                    this.controller_player.GrabPlayer(info_collider.controller_player);
                }

                break;
            }
          }
        }
        else if (this.enum_colliderType == COLLIDER_TYPE.CAPTURE_HIT && !info_collider.controller_player.GetPlayerInInvincibilityTime() && info_collider.controller_player.GetPlayerState() != PlayerController.PLAYER_STATES.STUN && info_collider.controller_player.GetPlayerState() != PlayerController.PLAYER_STATES.RECOVERY && info_collider.controller_player == this.controller_player.GetPlayerCapturedByMe())
        {
          // CAPTURE_HIT only strikes the fighter this controller currently holds, and skips the
          // lane check that the other hit types use.
          switch (info_collider.enum_colliderType)
          {
            case COLLIDER_TYPE.BODY:
              info_collider.controller_player.ReceiveHit(this.controller_player.GetLastAttackInfo(), this.controller_player.gameObject.transform.position, this.controller_player);

              this.controller_player.ConfirmHit(info_collider.controller_player);

              break;
          }
        }
      }
    }
    else if (this.enum_colliderType == COLLIDER_TYPE.FOOT)
    {
      // A FOOT contact with an item does not pick it up; it only authorizes a catch while the
      // hands are empty, the fighter is grounded, not taking damage and not captured.
      // OnTriggerExit withdraws the authorization.
      item_collider = (ItemCollect)collider.gameObject.GetComponent("ItemCollect");

      if (item_collider != null)
      {
        if (this.controller_player.GetCurrentItem() == null)
        {
          if (!this.controller_player.InAir() && this.controller_player.GetPlayerState() != PlayerController.PLAYER_STATES.RECEIVE_DAMAGE && !this.controller_player.GetAnyCapturedState())
          {
            this.controller_player.AuthorizeCatchItem(true);
          }
        }
      }
    }
    else if (this.enum_colliderType == COLLIDER_TYPE.GROUND_REFERENCE)
    {
      // Registers the ground or wall area the reference point has entered; objects of any other
      // movement type are ignored.
      move_collider = (MovimentationColliderInfo)collider.gameObject.GetComponent("MovimentationColliderInfo");

      if (move_collider != null)
      {
        switch (move_collider.enum_type)
        {
          case MovimentationColliderInfo.COLLIDER_TYPE.GROUND:
              this.controller_player.AddGroundArea(move_collider.GetGroundArea());
              break;
          case MovimentationColliderInfo.COLLIDER_TYPE.WALL:
              this.controller_player.AddWallArea(move_collider.GetWallArea());
              break;
        }
      }
    }
    else if (this.enum_colliderType == COLLIDER_TYPE.ITEM_HAND)
    {
    	// ITEM_HAND catches the item at once, without the empty-hand and state checks that FOOT
    	// applies.
    	item = (ItemCollect)collider.gameObject.GetComponent("ItemCollect");
    	
    	if (item != null)
    	{
    		this.controller_player.CatchItem(item);
    	}
    }
    else
    {
    	// Reached by the remaining roles when the other object is not a fighter box; of these,
    	// only a non-enemy ALL_HIT box acts, and only on an ItemContainer.
    	box = (ItemContainer)collider.gameObject.GetComponent("ItemContainer");
    	
    	if (box != null && this.enum_colliderType == COLLIDER_TYPE.ALL_HIT && !this.controller_player.IsEnemy()) // Only players
    	{
    		// These locals shadow the class constants, widening the lane window to ±0.3 around the
    		// container's base position.
    		const float f_lowerLane = -0.3f;
    		const float f_upperLane = 0.3f;
    		
	      if (this.controller_player.CheckObjectInLane(box.GetBasePosition(), f_lowerLane, f_upperLane))
	      {
        	box.ReceiveHit();
        	Vector3 v3_collisionPoint = collider.ClosestPointOnBounds(this.controller_player.info_playerAnchors.v3_centerAnchor);
        	
          // ConfirmHit(null) registers a landed hit that has no fighter as target.
          this.controller_player.ConfirmHit(null);
	      }	
    	}
    }
  }
 
  /// <summary>
  /// Runs with no pause or special gate, so areas and pickup authorization are released even while
  /// the game is paused. A FOOT box leaving any item revokes authorization, even when none was
  /// granted.
  /// </summary>
  void OnTriggerExit(Collider collider) 
  {
    if (this.enum_colliderType == COLLIDER_TYPE.FOOT)
    {
      ItemCollect item_collider = (ItemCollect)collider.gameObject.GetComponent("ItemCollect");

      if (item_collider != null)
      {
        this.controller_player.AuthorizeCatchItem(false);
      }
    }
    else if (this.enum_colliderType == COLLIDER_TYPE.GROUND_REFERENCE)
    {
      MovimentationColliderInfo move_collider = (MovimentationColliderInfo)collider.gameObject.GetComponent("MovimentationColliderInfo");

      if (move_collider != null)
      {
        switch (move_collider.enum_type)
        {
          case MovimentationColliderInfo.COLLIDER_TYPE.GROUND:
            // The ground area is removed with the second argument false; wall areas are removed
            // the same way below.
            this.controller_player.RemoveGroundArea(move_collider.GetGroundArea(), false);

            break;
          case MovimentationColliderInfo.COLLIDER_TYPE.WALL:
            this.controller_player.RemoveWallArea(move_collider.GetWallArea(), false);

            break;
        }
      }
    }
  }

  /// <summary>
  /// Editor drawing: a wire outline plus a translucent fill per role, in role-specific colours;
  /// BODY and GROUND_REFERENCE share green.
  /// </summary>
  void OnDrawGizmos()
  {
    // Tests activeSelf only, so a box whose parent is inactive is still drawn.
    if (gameObject.activeSelf)
    {
      // Drawing through the transform's matrix places a cube at the local origin that follows
      // position, rotation and scale; it is centered on the transform and uses only the box's
      // size, not its center.
      Matrix4x4 m_rotation = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
      
      Gizmos.matrix = m_rotation;

      switch (this.enum_colliderType)
      {
        case COLLIDER_TYPE.BODY:
          Gizmos.color = new Color(0f, 1f, 0f);  	
		      Gizmos.DrawWireCube(Vector3.zero, this.collider_boxCollider.size);
		
		      Gizmos.color = new Color(0f, 1f, 0f, 0.3f);
		      Gizmos.DrawCube(Vector3.zero, this.collider_boxCollider.size);

   			  break;
        case COLLIDER_TYPE.ALL_HIT:
          Gizmos.color = new Color(1f, 0f, 0f);  	
		      Gizmos.DrawWireCube(Vector3.zero, this.collider_boxCollider.size);
		
		      Gizmos.color = new Color(1f, 0f, 0f, 0.3f);
		      Gizmos.DrawCube(Vector3.zero, this.collider_boxCollider.size);
   			
   			  break;
        case COLLIDER_TYPE.PLAYER_HIT:
          Gizmos.color = new Color(1f, 0.2f, 0.2f);  	
		      Gizmos.DrawWireCube(Vector3.zero, this.collider_boxCollider.size);
		
		      Gizmos.color = new Color(1f, 0f, 0f, 0.3f);
		      Gizmos.DrawCube(Vector3.zero, this.collider_boxCollider.size);

   			  break;
        case COLLIDER_TYPE.ENEMY_HIT:
          Gizmos.color = new Color(1f, 0.2f, 0.2f);  	
		      Gizmos.DrawWireCube(Vector3.zero, this.collider_boxCollider.size);
		
		      Gizmos.color = new Color(1f, 0f, 0f, 0.3f);
		      Gizmos.DrawCube(Vector3.zero, this.collider_boxCollider.size);

   			  break;
        case COLLIDER_TYPE.CAPTURE_AREA:
          Gizmos.color = new Color(0f, 0f, 1f);  	
		      Gizmos.DrawWireCube(Vector3.zero, this.collider_boxCollider.size);
		
		      Gizmos.color = new Color(0f, 0f, 1f, 0.3f);
		      Gizmos.DrawCube(Vector3.zero, this.collider_boxCollider.size);  
		
          break;
        case COLLIDER_TYPE.CAPTURE_HAND:
          Gizmos.color = new Color(1f, 1f, 0f);  	
		      Gizmos.DrawWireCube(Vector3.zero, this.collider_boxCollider.size);
		
		      Gizmos.color = new Color(1f, 1f, 0f, 0.3f);
		      Gizmos.DrawCube(Vector3.zero, this.collider_boxCollider.size);
   		  
          break;
        case COLLIDER_TYPE.CAPTURE_HIT:
          Gizmos.color = new Color(1f, 0f, 1f);  	
		      Gizmos.DrawWireCube(Vector3.zero, this.collider_boxCollider.size);
		
		      Gizmos.color = new Color(1f, 0f, 1f, 0.3f);
		      Gizmos.DrawCube(Vector3.zero, this.collider_boxCollider.size);
   		  
          break;
        case COLLIDER_TYPE.FOOT:
          Gizmos.color = new Color(0.44f, 0.8f, 0.89f);  	
		      Gizmos.DrawWireCube(Vector3.zero, this.collider_boxCollider.size);
		
		      Gizmos.color = new Color(1f, 0f, 1f, 0.3f);
		      Gizmos.DrawCube(Vector3.zero, this.collider_boxCollider.size);
   		  
          break;
        case COLLIDER_TYPE.ITEM_HAND:
          Gizmos.color = new Color(0.94f, 0f, 0.89f);  	
		      Gizmos.DrawWireCube(Vector3.zero, this.collider_boxCollider.size);
		
		      Gizmos.color = new Color(1f, 0f, 1f, 0.3f);
		      Gizmos.DrawCube(Vector3.zero, this.collider_boxCollider.size);
   		  
          break;
        case COLLIDER_TYPE.GROUND_REFERENCE:
          Gizmos.color = new Color(0f, 1f, 0f);  	
		      Gizmos.DrawWireCube(Vector3.zero, this.collider_boxCollider.size);
		
		      Gizmos.color = new Color(0f, 1f, 0f, 0.3f);
		      Gizmos.DrawCube(Vector3.zero, this.collider_boxCollider.size);
   		  
          break;
      }
    }
  }

  /// <summary>
  /// The layer is set for every role, so physics contacts can be filtered on "Combat_Colliders".
  /// </summary>
  void Start() 
  {
    gameObject.layer = LayerMask.NameToLayer("Combat_Colliders");

    // Every role but BODY and CAPTURE_AREA gets a Rigidbody, so trigger events fire when an active
    // box meets a passive one.
    if (this.enum_colliderType == COLLIDER_TYPE.ALL_HIT ||
      this.enum_colliderType == COLLIDER_TYPE.ENEMY_HIT ||
      this.enum_colliderType == COLLIDER_TYPE.PLAYER_HIT || 
      this.enum_colliderType == COLLIDER_TYPE.CAPTURE_HAND || 
      this.enum_colliderType == COLLIDER_TYPE.CAPTURE_HIT || 
      this.enum_colliderType == COLLIDER_TYPE.FOOT ||
      this.enum_colliderType == COLLIDER_TYPE.ITEM_HAND ||
      this.enum_colliderType == COLLIDER_TYPE.GROUND_REFERENCE)
    {
      Rigidbody rigidbody = (Rigidbody)gameObject.GetComponent("Rigidbody");

      // An existing Rigidbody is kept with its own settings; only a newly added one is set
      // kinematic, weightless and undamped so it follows the transform without being pushed by
      // physics.
      if (rigidbody == null)
      {
        rigidbody = gameObject.AddComponent("Rigidbody") as Rigidbody;
		    rigidbody.isKinematic = true;
		    rigidbody.useGravity = false;
		    rigidbody.mass = 0.01f;
		    rigidbody.drag = 0f;
		    rigidbody.angularDrag = 0f;
		  }
    }
  }

  public enum COLLIDER_TYPE
  {
    BODY,
    ALL_HIT,
    PLAYER_HIT,
    ENEMY_HIT,
    CAPTURE_AREA,
    CAPTURE_HAND,
    CAPTURE_HIT,
    FOOT,
    ITEM_HAND,
    GROUND_REFERENCE
  }
}
