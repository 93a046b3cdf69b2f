/*
 * Handles the truck's trigger collider. When a player's body enters it outside a pause or special,
 * the player is hit with attack_truckAttack from the truck's position, or dropped in auto-kill
 * mode, and the truck is told through HitPlayer. enum_colliderType filters targets: ALL_HIT takes
 * anyone, ENEMY_HIT only those whose IsEnemy is true, and PLAYER_HIT only the rest. Start puts the
 * object on the combat layer and adds a kinematic rigidbody when none exists.
 */
using UnityEngine;

public class TruckHit : MonoBehaviour
{
		public enum COLLIDER_TYPE{ENEMY_HIT, PLAYER_HIT, ALL_HIT};
		public COLLIDER_TYPE enum_colliderType = COLLIDER_TYPE.ALL_HIT;

		public BoxCollider collider_boxCollider;

		public AttackInfo attack_truckAttack;

		public Truck truck_truck;

		/// <summary>
		/// Set by Truck.BerserkMode; drops players instead of dealing a normal hit.
		/// </summary>
		public bool b_autoPlayerKill;

		//==========
		// SETTERS
		//==========
		public void SetAutoPlayerKill(bool autoKill)
		{
				b_autoPlayerKill = autoKill;
		}

		//==========
		// UNITY'S API
		//==========
		void OnTriggerEnter(Collider collider)
		{
				if(StageController.Instance() != null)
				{
						if(StageController.Instance().GamePaused() ||
						   StageController.Instance().GetSpecialInAction())
						{
								return;
						}
				}

				PlayerColliderInfo info = (PlayerColliderInfo)collider.gameObject.GetComponent("PlayerColliderInfo");

				if(info != null && info.enum_colliderType == PlayerColliderInfo.COLLIDER_TYPE.BODY)
				{
						// Stunned or recovering players are passed over entirely, and the truck is
						// not told of them.
						if(info.controller_player.GetPlayerState() != PlayerController.PLAYER_STATES.STUN &&
						   info.controller_player.GetPlayerState() != PlayerController.PLAYER_STATES.RECOVERY)
						{
								switch(enum_colliderType)
								{
								case COLLIDER_TYPE.ALL_HIT:
										if(b_autoPlayerKill)
										{
												info.controller_player.DropPlayer();
										}
										else
										{
												info.controller_player.ReceiveHit(attack_truckAttack, truck_truck.transform.position, null);
										}

										if(truck_truck != null)
										{
												truck_truck.HitPlayer();
										}

										break;

								case COLLIDER_TYPE.ENEMY_HIT:
										if(info.controller_player.IsEnemy())
										{
												if(b_autoPlayerKill)
												{
														info.controller_player.DropPlayer();
												}
												else
												{
														info.controller_player.ReceiveHit(attack_truckAttack, truck_truck.transform.position, null);
												}

												if(truck_truck != null)
												{
														truck_truck.HitPlayer();
												}
										}
										break;


								case COLLIDER_TYPE.PLAYER_HIT:
										if(!info.controller_player.IsEnemy())
										{
												if(b_autoPlayerKill)
												{
														info.controller_player.DropPlayer();
												}
												else
												{
														info.controller_player.ReceiveHit(attack_truckAttack, truck_truck.transform.position, null);
												}

												if(truck_truck != null)
												{
														truck_truck.HitPlayer();
												}
										}
										break;

								}
						}
				}
		}

		void Start()
		{
				gameObject.layer = LayerMask.NameToLayer("Combat_Colliders");

				if(enum_colliderType == COLLIDER_TYPE.ALL_HIT ||
				   enum_colliderType == COLLIDER_TYPE.ENEMY_HIT ||
				   enum_colliderType == COLLIDER_TYPE.PLAYER_HIT)
				{
						// Unity sends trigger events only when one of the colliders has a
						// rigidbody; a kinematic one without gravity lets iTween move the truck
						// without physics pushing it.
						Rigidbody rigid = (Rigidbody)gameObject.GetComponent("Rigidbody");

						if(rigid == null)
						{
								rigid = gameObject.AddComponent("Rigidbody") as Rigidbody;
								rigid.isKinematic = true;
								rigid.useGravity = false;
								rigid.mass = 0.01f;
								rigid.drag = 0;
								rigid.angularDrag = 0;
						}
				}
		}
}
