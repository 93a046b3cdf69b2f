using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;	


public class PlayerController : MonoBehaviour {
		
	/// <summary>
	/// Selects which character this object is through enum_type; nothing in this class branches on
	/// the value.
	/// </summary>
	public enum PLAYER_TYPE
	{
		JURANDIR,
		IZZY,
		SUJINHO,
		SAPO,
		TETINHA,
		ALLEJO,
	}
		
	/// <summary>
	/// The single state that gates movement, attacks, recovery and animation. GRAB_* states belong
	/// to the character holding someone, CAPTURED_* states to the one being held, and the three
	/// SPECIAL_ATTACK_* values are the start, active and end phases of the special move. Only this
	/// class writes the state; other code reads it through GetPlayerState.
	/// </summary>
	public enum PLAYER_STATES
	{
		IDLE,
		WALK,
		RUN,
		ATTACK,
		SPECIAL_ATTACK_START,
		SPECIAL_ATTACK_IN_ACTION,
		SPECIAL_ATTACK_END,
		GRAB_FIRST,
		GRAB,
		GRAB_ATTACK,
		GRAB_THROW,
		GRAB_RELEASE,
		CAPTURED,
		CAPTURED_HIT,
		CAPTURED_THROW,
		JUMP,
		JUMP_PREPARE,
		JUMP_ATTACK,
		BLOCK,
		RECEIVE_DAMAGE,
		STUN,
		RECOVERY,
		DEAD,
		GET_ITEM,			
		NONE,
	}
		
	/// <summary>
	/// Pose of a held character, chosen each frame in MoveCaptured from the z rotation of the
	/// grabber's grab anchor.
	/// </summary>
	public enum CAPTURED_POSITION
	{
		NORMAL,
		HORIZONTAL,
		VERTICAL
	}
		
	public PLAYER_TYPE enum_type = PLAYER_TYPE.JURANDIR; // Define o personagem que esta na cena 
	public string str_name; // Nome do personagem, usado tambem para o arquivo de balanceamento
	public bool b_enemy = false; // Define se é inimigo
	public bool b_enemyPlayer = false; // Define se é inimigo ou grupo contra maquina
		
	/// <summary>
	/// Passed in Dead to AddPoints on the controller that last hit this one, if there is one.
	/// </summary>
	public int i_deathPoints; // Total de pontos caso um jogador mate um inimigo
		
	/// <summary>
	/// Private so that every change goes through this class: the processors, the animation
	/// callbacks and the public hit and grab entry points.
	/// </summary>
	private PLAYER_STATES enum_playerState = PLAYER_STATES.IDLE;
	
	[Header ("Colliders")]
	public List <PlayerColliderInfo> list_colliders = new List<PlayerColliderInfo>();
		
	[Header ("Information")]
	public PlayerAnchors info_playerAnchors;
	public BasicAnimations info_basicAnimations;
	public Thumbs info_thumbs;
	public Attacks info_attacks;
	public MovementInfo info_movement;
	public JumpInfo info_jump;
	public GrabInfo info_grab; 
	public DamageInfo info_damage;
	public LifeInfo info_life;
	public SpecialInfo info_special;
	public AudioInfo info_audio;
		
	[Header ("References")]
	public PlayerColliderInfo collider_groundReference;
		
	[Header ("Animations Hit")] // Sprites que aparecem nos lugares que acertou o inimigo
	public float f_hitSpriteTime = 0.1f; // Quanto tempo fica aparecendo 

	[HideInInspector] public PlayerAnimation playerAnim_animation;

	/// <summary>
	/// Pool used by ConfirmHit. The first inactive sprite is reused; when every sprite is busy, the
	/// first one is restarted.
	/// </summary>
	public List<tk2dSprite> list_hitSprites = new List<tk2dSprite>();

	public PlayerInput playerIn_input;

	public Target target_playerTarget;

	public AudioSource audioS_audioSource;
		
	[Header ("Misc")]
	public bool b_drawColliderGizmos = false;
		
	public bool b_firstTest = false;
		
	/// <summary>
	/// When true, MoveProcessor stops turning the character to face the direction of its horizontal
	/// velocity.
	/// </summary>
	public bool b_lockeFlip = false;
		
	/// <summary>
	/// Seconds after the last confirmed hit before AttackProcessor resets i_hits to zero;
	/// ConfirmHit refills the countdown on each hit.
	/// </summary>
	public float f_timeToClearHitCount = 1.0f;
		
	/// <summary>
	/// Units per second, applied with Translate scaled by the frame time. Its x sign sets facing,
	/// and UpdateState picks WALK or RUN whenever any component is non-zero.
	/// </summary>
	private Vector3 v3_currentVelocity = new Vector3(0.0f,0.0f,0.0f);
		
	/// <summary>
	/// Floor point under the character. While grounded it equals the body position; in the air it
	/// only moves horizontally and by the depth displacement, and the character lands when the body
	/// y drops below its y.
	/// </summary>
	private Vector3 v3_groundReferencePosition = Vector3.zero;
		
	/// <summary>
	/// Running stays on until both cancel flags are set in the same frame, so releasing only the
	/// horizontal or only the vertical direction keeps the run going.
	/// </summary>
	private bool b_inRun = false;
	private bool b_cancelXRun = false;
	private bool b_cancelYRun = false;
		
	private bool b_right = true;
		
	/// <summary>
	/// b_inAir means jumping, knocked back or held; b_inAirborne is true only while the vertical
	/// speed is negative, that is, while falling.
	/// </summary>
	private bool b_inAir = false;
	private bool b_inAirborne = false;
		
	// Usado para reconhecer recuperacao quando o player pula em zero no eixo y
	private bool b_testGroundCheckRecovery = false;
	/// <summary>
	/// Set on landing when the jump configuration asks for it. It freezes MoveX and MoveY and
	/// blocks attacks and blocking until an animation completes into IDLE or a hit arrives.
	/// </summary>
	private bool b_groundRecovery = false;
		
	/// <summary>
	/// A two-step jump: b_prepareJump waits for the prepare animation to finish,
	/// CompleteAnimDelegate then sets b_makeJump, and the next MoveY consumes it and leaves the
	/// ground.
	/// </summary>
	private bool b_prepareJump = false;
	private bool b_makeJump	= false;

	private bool b_damageMovement = false;
		
	/// <summary>
	/// Current upward speed of a jump or knockback launch. Each frame it shrinks by a drag
	/// proportional to itself, then gravity takes over once it reaches zero.
	/// </summary>
	private float f_currentJumpFactor = 0.0f;
		
	/// <summary>
	/// b_attackInAction locks state resolution while an attack plays. b_missAttack stays true until
	/// ConfirmHit reports a hit, and b_hitConfirmationForCombo must be true before the next combo
	/// step is accepted.
	/// </summary>
	private bool b_attackInAction = false;
	private bool b_missAttack = true;
	private bool b_hitConfirmationForCombo = false;
		
	/// <summary>
	/// One-shot permissions that keep the swipe (miss) sound and the voice line from playing more
	/// than once per attack.
	/// </summary>
	private bool b_authorizePlayMissAttack = false;
	private bool b_authorizePlayVoiceAttack = false;
	
	/// <summary>
	/// Forward lunge speed of a ground attack. MoveX lowers it by the attack's drag each frame,
	/// down to the attack's minimum.
	/// </summary>
	private float f_currentAttackVelocity = 0.0f;
		
	/// <summary>
	/// The attack chain of the current combo. Its last element is the active attack returned by
	/// GetLastAttackInfo, and AddNewAttackFromComboList matches the chain against combo prefixes.
	/// </summary>
	private List <AttackInfo> list_currrentAttacks = new List<AttackInfo>();
	/// <summary>
	/// Direction presses gathered while an attack is in action, relative to facing, and matched
	/// from the end against a combo step's required directions.
	/// </summary>
	private List <AttackInfo.DIRECTION> list_directionInputs = new List<AttackInfo.DIRECTION>();
		
	/// <summary>
	/// Countdowns in seconds, lowered in AttackProcessor. The combo window stays open while
	/// f_currentTimeToDisableCombo is above zero, and the next step is allowed once
	/// f_currentTimeToEnableNextComboAttack reaches zero.
	/// </summary>
	private float f_currentTimeToClearHits = 0.0f;
	private float f_currentTimeToDisableCombo = 0.0f;
	private float f_currentTimeToEnableNextComboAttack = 0.0f;
		
	//Guarda quantos golpes foram aplicados na sequencia, usado para combo	
	private int i_hits = 0;
		
	//Trigger para alterar a velocidade do ataque durante sua execução
	private bool b_attackTriggerModification = false;
	/// <summary>
	/// Lunge speed set by an AttackVelocityTrigger frame event; while b_attackTriggerModification
	/// is on, it replaces the decayed speed in MoveX.
	/// </summary>
	private float f_currentAttackVelocityTrigger = 0.0f;
		
	/// <summary>
	/// Areas the character is currently registered in, added and removed through the public area
	/// methods; CalculateValidPoint clamps movement against them.
	/// </summary>
	private List <GroundArea> list_groundAreas = new List<GroundArea>();
	private List <WallArea> list_wallArea = new List<WallArea>();
		
	/// <summary>
	/// Capacity of the position history. AddLastPosition drops the oldest entries so there are
	/// never more than this many.
	/// </summary>
	private int i_lastPositionMaxCash = 10; 
	/// <summary>
	/// Recent valid positions, oldest at index 0. CalculateValidPoint and ProcessPointExternal walk
	/// them from the newest backwards.
	/// </summary>
	private List <Vector2> list_lastPosition = new List<Vector2>();	
		
	// Guarda o ultimo frame para usar quando o animator pausar ele poder recuperar aqui
	tk2dSpriteAnimationFrame sprAnimFrame_lastFrame = null;	
		
	/// <summary>
	/// Set to the configured total in Start; ReceiveHit lowers it, CatchItem raises it up to the
	/// total, and LifeProcessor calls Dead once it reaches zero.
	/// </summary>
	private float f_life = 0.0f;	
	private float f_stun = 0.0f; // Stun conta o total de stun aplicado, quando chega ao maximo da stun no player kkkkkkkkk	
		
	/// <summary>
	/// Recovery countdowns in seconds, running only while the character is on the ground; the
	/// invincibility countdown blocks ReceiveHit while it is above zero.
	/// </summary>
	private float f_currentTimeToRecoveryFromStun = 0.0f;		
	private float f_currentTimeToRecoveryFromDamage = 0.0f;		
	private float f_currentInvincibilityTime = 0.0f;	
		
	private float f_currentPower= 0.0f;	
		
	/// <summary>
	/// The two ends of a grab. A grabber fills the first, its captive the second, and BreakGrab
	/// clears both.
	/// </summary>
	private PlayerController controller_playerCapturedByMe;
	private PlayerController controller_playerWhoCapturedMe;
		
	/// <summary>
	/// Grab strikes made in the current hold, compared with info_grab.i_totalGrabHits; once the
	/// limit is reached, the next strike becomes a throw.
	/// </summary>
	private int i_currentGrabHits = 0;	
		
	/// <summary>
	/// Seconds left before a hold times out in AttackProcessor; ConfirmHit refills it while in a
	/// grab state.
	/// </summary>
	private float f_currentTimeToBreakGrab = 0.0f;		
		
	/// <summary>
	/// Counts left/right alternations made by a held character;
	/// b_lastDirectionPressedInCaptureIsRight holds which side must come next.
	/// </summary>
	private int i_currentMovesToBreakCapture = 0;
		
	private bool b_lastDirectionPressedInCaptureIsRight = false;
		
	private CAPTURED_POSITION enum_capturedPosition = CAPTURED_POSITION.NORMAL;
		
	/// <summary>
	/// While locked, the floor y is pinned to f_lastYReference, which CapturedByPlayer copies from
	/// the grabber's ground reference, so the captive is placed against the grabber's floor and not
	/// its own.
	/// </summary>
	private bool b_lockedYReference = false;
	private float f_lastYReference = 0.0f;
		
	//todos inicializados em zero, mas pode se inicializar comvalore "default" ou pegar por json, mas tem q atualizar quando tiver em uso ex: da pra liberar combo na fase 
	public int i_combosUnlocked = 0;
		
	
	//Movimento quando leva dano e arremessado
	private float f_currentHorizontalVelocityFromReceivedDamage = 0.0f;
	/// <summary>
	/// Knockback parameters copied from the hit by DamageJump and used each frame by MoveDamage.
	/// </summary>
	private float f_currentHorizontalMinVelocityFromReceivedDamage = 0.0f;	
	private float f_currentHorizontalDragFromReceivedDamage = 0.0f;
	private float f_currentHorizontalMinDragFromReceivedDamage = 0.0f;		
		
	/// <summary>
	/// b_makeStunLoop is rolled on landing while stunned; b_inStunLoop is set when the stun
	/// animation completes on the ground. In loop mode the recovery countdown waits for both.
	/// </summary>
	private bool b_inStunLoop = false;
	private bool b_makeStunLoop = false;
		
	/// <summary>
	/// The last controller that hit this one (it receives death points) and the last one this
	/// controller hit.
	/// </summary>
	private PlayerController controller_hitMe;
	private PlayerController controller_iHit;	
		
	private int i_damageCount = 0; // Vale para formar combo do inimigo use o Reset em cada fase ou onde achar mais conveniente
	/// <summary>
	/// Countdown in seconds set in Dead; when it passes zero, LifeProcessor destroys the game
	/// object.
	/// </summary>
	private float f_currentTimeToDeadDestroy = 0.0f;
		
	// Bloqueio	
	private bool b_block = false;
		
	// Movimento quando bloqueia	
	private float f_currentHorizontalVelocityFromBlockedHit = 0.0f;
	/// <summary>
	/// Pushback parameters from a blocked hit, scaled by the block factors in ReceiveHit and used
	/// by MoveBlock.
	/// </summary>
	private float f_currentHorizontalMinVelocityFromBlockedHit = 0.0f;	
	private float f_currentHorizontalDragFromBlockedHit = 0.0f;
	private float f_currentHorizontalMinDragFromBlockedHit = 0.0f;		
		
	// Item
	private ItemCollect item_itemInAction;
	/// <summary>
	/// Granted from outside through AuthorizeCatchItem; a punch press in IDLE or WALK then starts
	/// GET_ITEM instead of an attack.
	/// </summary>
	private bool b_authorizeCatchItem = false;
		
	/// <summary>
	/// True only during the frame of a landing; LateUpdate clears it at the start of every frame.
	/// </summary>
	private bool b_touchGround = false;
		
	/// <summary>
	/// Per-frame flags, cleared at the start of LateUpdate and set by ReceiveHit and ConfirmHit for
	/// other code to read through the getters.
	/// </summary>
	private bool b_receiveDamage = false;
	private bool b_hitConfirmation= false;
		
	// Caso o colider q de a recuperação do pula retire deslocamento no eixo X
	private float f_displacementToAddInYAxis = 0.0f;
	/// <summary>
	/// Per-frame direct position offsets. MoveProcessor applies them to both the body and the
	/// ground reference, and in the air undoes them when the point stops against a wall.
	/// </summary>
	private float f_displacementToAddInXAxis = 0.0f;
		
	/// <summary>
	/// When null, points and special meter calls are skipped, the special attack cannot start, and
	/// DropPlayer kills the character instead.
	/// </summary>
	private PlayerStageInfo info_myPlayerStageInfo = null;
		
	private bool b_disableController = false;
		
	// controller de fase
	private bool b_lockPlayerInCamera = true;
		
	/// <summary>
	/// World position for hit sprites, updated by AdjustRandomPivos from the hit_sprite collider of
	/// the current frame.
	/// </summary>
	private Vector3 v3_hitShowPosition = Vector3.zero;
		
	/// <summary>
	/// When set, LateUpdate stops after AdjustRandomPivos, so no movement, state or animation
	/// update runs.
	/// </summary>
	private bool b_stopProcess = false;
		
	/// <summary>
	/// Set by CheckCameraLocked when the character's left or right edge reaches the camera bounds;
	/// never set for enemies.
	/// </summary>
	private bool b_lockedLeft = false;
	private bool b_lockedRight = false;
		
	// Pula a checagem de anim e priorieade de anim
		
	private bool b_disableWalkTestMovimentation = false;
		
	/// <summary>
	/// Set from the received attack; the camera shakes on the next landing, but only if the
	/// character is then stunned or dead.
	/// </summary>
	private bool b_shakeCamInNextGroundTouch = false;

	/// <summary>
	/// Passes the flag to both stop-animation components, skipping either one when it is missing.
	/// </summary>
	public void SetStopAnimation(bool stop)
	{
		if(playerAnim_animation.stopAnim_anim != null)
			playerAnim_animation.stopAnim_anim.b_forceStopInSpecial = stop;

		if(playerAnim_animation.stopAnim_especialFrontAnimation != null)
			playerAnim_animation.stopAnim_especialFrontAnimation.b_forceStopInSpecial = stop;
	}

	public void SetStopProcess(bool stop)
	{
		b_stopProcess = stop;
	}
		
	// Use this for initialization
	void Start () 
	{
		// A global engine setting, so every controller's Start sets the same value again.
		Application.targetFrameRate = 60;
		// Creates the history with its final capacity; AddLastPosition keeps it from growing past
		// that.
		list_lastPosition = new List<Vector2>(i_lastPositionMaxCash);	
		
		// Life starts full. The balance file read below can change f_totalLife, and then refills
		// f_life.
		f_life = info_life.f_totalLife;
		
		if(playerAnim_animation != null)
		{
			// Must be wired before the first UpdateAnimation, or clip completions and frame events
			// would never reach the state machine.
			playerAnim_animation.action_animationComplete = CompleteAnimDelegate;
			playerAnim_animation.GetAnimator().AnimationEventTriggered += AnimationTrigger;
		}
			
		// Define o dono dos colliders
		foreach(PlayerColliderInfo collider in list_colliders)
		{
			// Lets collider hits be traced back to this controller.
			collider.controller_player = this;
		}

		// Looks for a file named after str_name plus .txt, relative to the process working
		// directory. When the file is missing or empty, the Inspector values stay as they are.
		if(System.IO.File.Exists(str_name+".txt")){
						
			System.IO.StreamReader file= new System.IO.StreamReader(str_name+".txt");
			
			if(file != null){
				String str_file = file.ReadToEnd();
				file.Close();

				if(!string.IsNullOrEmpty(str_file))
				{
					// Only a JSON object root, decoded as a Hashtable, is applied; any other shape
					// leaves the values unchanged.
					object output = MiniParseJSON.JsonDecode(str_file);

					if(output is Hashtable)
					{ 
						Balanceamento.FillControllerFromJson((Hashtable)output,this); //Aplica os valores no json
						f_life = info_life.f_totalLife;
					}
				}
			}
		}
	}	
		
	void LateUpdate()
	{
				
		// A paused stage skips everything, including the special sphere update.
		if(StageController.Instance() != null)
		{
			if(StageController.Instance().GamePaused()) return;
		}
		
		// Runs before the stop check, so the special sphere and the hit position keep following
		// the sprite even while processing is stopped.
		AdjustRandomPivos();
		
		if(b_stopProcess) return;
		
		// Re-applied every frame, so DisableInputs takes effect on the next frame.
		playerIn_input.DisableInput(b_disableController);
				
		// Cleared before any processor runs; ReceiveHit and ConfirmHit may set them later in the
		// frame or between frames.
		b_touchGround = false;
		b_hitConfirmation = false;
		b_receiveDamage = false;
			
		GrabTest();
		
		CheckCameraLocked();
		
		LifeProcessor();			
		
		BlockProcessor();
		
		// Refreshes the grab and captured anchors from the current frame before MoveProcessor uses
		// them to place a held character.
		AdjustCapturesPivo(false,false);
		
		// Colliders are rebuilt before movement so that this frame's hitboxes match the frame
		// being shown.
		AdjustColliders();
		
		// Move Processor aplic diplacement antes do reflesh do colider de chão logo aqui
		MoveProcessor();
		
		//Atualiza referencia de contato com o chão
		if(collider_groundReference != null)
			collider_groundReference.gameObject.transform.position = GetGroundReference();
		
		// CatchItemProcessor returns false while an item pickup is running or has just started,
		// which skips attack selection for that frame.
		if(CatchItemProcessor())
			AttackProcessor();
		
		// Runs after attack selection; because UpdateState returns early while an attack is in
		// action, it does not overwrite a state started this frame.
		UpdateState();

		playerAnim_animation.UpdateAnimation();
		
		// Clears knockback, jump, grab and run leftovers whenever the character settles into IDLE,
		// so stale values don't carry into the next action.
		if(GetPlayerState() == PLAYER_STATES.IDLE)
		{
			f_currentHorizontalVelocityFromReceivedDamage = 0.0f;
			f_currentHorizontalMinVelocityFromReceivedDamage = 0.0f;	
			f_currentHorizontalDragFromReceivedDamage = 0.0f;
			f_currentJumpFactor = 0.0f;
			i_currentGrabHits = 0;
			i_currentMovesToBreakCapture = 0;
			b_damageMovement = false;
			b_inRun = false;
			b_inAir = false;
		}
		
		// Each frame the input reports an unlock, the unlocked combo count rises by one, capped at
		// the number of combos.
		if(playerIn_input.ComboUnlocked){
			ComboLevelUp();
		}

		// Reseta o contador de damage
		if(GetPlayerState() != PLAYER_STATES.RECEIVE_DAMAGE)
		{
			i_damageCount = 0;
		}

	}
		
	/// <summary>
	/// Only reports whether the character touches the camera edges; the clamping itself is done in
	/// MoveProcessor. Enemies are never reported as locked.
	/// </summary>
	void CheckCameraLocked()
	{
		Vector3 testPosition = base.transform.position + info_playerAnchors.v3_lowerLeftAnchor;
		
		if(testPosition.x <= StageController.Instance().go_lowerLeftCameraReference.transform.position.x && !b_enemy)
		{
			b_lockedLeft = true;
		}
		else
		{
			b_lockedLeft = false;
		}
		
		testPosition = base.transform.position + info_playerAnchors.v3_upperRightAnchor;
		
		if(testPosition.x >= StageController.Instance().go_upperRightCameraReference.transform.position.x && !b_enemy)
		{
			b_lockedRight = true;
		}
		else
		{
			b_lockedRight = false;
		}
	}
		
	/// <summary>
	/// Counts down invincibility, moves STUN to RECOVERY and RECEIVE_DAMAGE to IDLE once the
	/// character is grounded and its timer runs out, and starts death when life reaches zero. With
	/// f_timeToRecoveryFromStun at 1 second and a 60 fps frame time, recovery starts about 60
	/// frames after landing, or after the first loop completes in loop mode.
	/// </summary>
	void LifeProcessor()
	{
		if(GetPlayerInInvincibilityTime())
		{
			f_currentInvincibilityTime -= GlobalUtils.GetFrameTime();
		}
		else
		{
			f_currentInvincibilityTime = 0.0f;
		}
				
		if(GetPlayerState() == PLAYER_STATES.STUN)
		{
			if(!InAir())
			{
				// In loop mode the countdown waits for b_inStunLoop, which CompleteAnimDelegate
				// sets once the stun animation finishes on the ground.
				if(b_makeStunLoop)
				{
					if(b_inStunLoop)
					{
						if(f_currentTimeToRecoveryFromStun > 0.0f)
						{
							f_currentTimeToRecoveryFromStun -= GlobalUtils.GetFrameTime();
						}
						else
						{								
							enum_playerState = PLAYER_STATES.RECOVERY;
							f_currentTimeToRecoveryFromStun = 0.0f;
							playerAnim_animation.RandomizeStunRecoveryAnimation();
							b_inStunLoop = false;
						}
					}
				}else{
					if(f_currentTimeToRecoveryFromStun > 0.0f)
					{
						f_currentTimeToRecoveryFromStun -= GlobalUtils.GetFrameTime();
					}
					else
					{								
						enum_playerState = PLAYER_STATES.RECOVERY;
						f_currentTimeToRecoveryFromStun = 0.0f;
						playerAnim_animation.RandomizeStunRecoveryAnimation();
						b_inStunLoop = false;
					}
				}
			}	
		}
		if(enum_playerState == PLAYER_STATES.RECEIVE_DAMAGE)
		{
			if(!InAir())
			{
				if(f_currentTimeToRecoveryFromDamage > 0.0f)
				{
					f_currentTimeToRecoveryFromDamage -= GlobalUtils.GetFrameTime();
				}
				else
				{
					enum_playerState = PLAYER_STATES.IDLE;
				}
			}	
		}
		
		// Catches deaths that did not come from ReceiveHit, such as KillPlayer; with zero extra
		// values, only the configured death launch is used.
		if(f_life <= 0.0f && GetPlayerState() != PLAYER_STATES.DEAD)
		{
			Dead(0,0,0,0,0);	
		}
		
		// The countdown starts only in Dead; when it passes zero the game object is destroyed, and
		// OnDestroy then cleans up the hit sprites.
		if(f_currentTimeToDeadDestroy > 0.0f)
		{
			f_currentTimeToDeadDestroy -= GlobalUtils.GetFrameTime();
			
			if(f_currentTimeToDeadDestroy <= 0.0f)
				Destroy(base.gameObject);
		}
	}
		
	// Gereciamento de area do jogador
	public void AddGroundArea(GroundArea newArea)
	{
		// essa area pode conter basicamente dois tipos de objetos, AABB e quadrilateros, mas ta chamando apeans de GroundArea ate mudar tudo
		if(newArea != null)
		{
			// Creates the list on demand so a serialized null list can't throw.
			if(list_groundAreas == null)
			{
				list_groundAreas = new List<GroundArea>();
			}	
			
			//não repete a area se mantem as regras de eleminacao quando a area existir
			foreach(GroundArea area in list_groundAreas)
			{
				// Compares references, so the same area registered twice is kept only once.
				if(area == newArea)return;
			}
			
			list_groundAreas.Add(newArea);
		}
	}
		
	/// <summary>
	/// Keeps the area while it is the only registered one, or while it is the first area containing
	/// the character's position, unless force is set. Example: registered in A and B and standing
	/// inside A only, a non-forced removal of A is ignored, while a removal of B goes through.
	/// </summary>
	public void RemoveGroundArea(GroundArea removeArea, bool force = false)
	{
		if(removeArea != null)
		{
			if(list_groundAreas == null)
			{
				list_groundAreas = new List<GroundArea>();
			}
						
			if(list_groundAreas.Contains(removeArea))
			{
				if(list_groundAreas.Count > 1 && GetGroundAreaWithValidPoint(base.transform.position) != removeArea)
					list_groundAreas.Remove(removeArea);
				else if(force){
					list_groundAreas.Remove(removeArea);
				}
			}
						
			// Null entries are dropped from both lists.
			ClearInvilidItemsInAreas();
		}
	}

	// necessario usar ouqtro algoritimo pois o gameObject ainda não foi deletado
	public GroundArea GetGroundAreaWithValidPoint(Vector3 point)
	{
		return GetGroundAreaWithValidPoint(new Vector2(point.x,point.y));
	}
		
	/// <summary>
	/// Returns the first registered area in list order that contains the point, or null when the
	/// list is empty or no area contains it.
	/// </summary>
	public GroundArea GetGroundAreaWithValidPoint(Vector2 point)
	{
				
		if(list_groundAreas == null)
		{
			list_groundAreas = new List<GroundArea>();
		}
			
		if(list_groundAreas.Count == 0)
			return null;
			
		//varrer e retornar quando passar em valid point
		foreach(GroundArea area in list_groundAreas)
		{
			if(area.CheckPointInsideObject(point))
			{
				return area;
			}
		}
				
		return null;
	}
		
	// Gereciamento de area do jogador
	public void AddWallArea(WallArea newArea)
	{
		// essa area pode conter basicamente dois tipos de objetos, AABB e quadrilateros, mas ta chamando apeans de GroundArea ate mudar tudo
		if(newArea != null)
		{
			if(list_wallArea == null)
			{
				list_wallArea = new List<WallArea>();
			}	
			
			//não repete a area se mantem as regras de eleminacao quando a area existir
			foreach(WallArea area in list_wallArea)
			{
				if(area == newArea)return;
			}
			
			list_wallArea.Add(newArea);
		}
	}
		
	/// <summary>
	/// Same keep rules as RemoveGroundArea, checked against the wall areas.
	/// </summary>
	public void RemoveWallArea(WallArea removeArea, bool force = false)
	{
		if(removeArea != null)
		{
			if(list_wallArea == null)
			{
				list_wallArea = new List<WallArea>();
			}
						
			if(list_wallArea.Contains(removeArea))
			{
				if(list_wallArea.Count > 1 && GetWallAreaWithValidPoint(base.transform.position) != removeArea)
					list_wallArea.Remove(removeArea);
				else if(force){
					list_wallArea.Remove(removeArea);
				}
			}
						
			ClearInvilidItemsInAreas();
		}
	}

	// necessario usar ouqtro algoritimo pois o gameObject ainda não foi deletado
	public WallArea GetWallAreaWithValidPoint(Vector3 point)
	{
		return GetWallAreaWithValidPoint(new Vector2(point.x,point.y));
	}
		
	/// <summary>
	/// Returns the first wall area containing the point, or null.
	/// </summary>
	public WallArea GetWallAreaWithValidPoint(Vector2 point)
	{
				
		if(list_wallArea == null)
		{
			list_wallArea = new List<WallArea>();
		}
			
		if(list_wallArea.Count == 0)
			return null;
			
		//varrer e retornar quando passar em valid point
		foreach(WallArea area in list_wallArea)
		{
			if(area.CheckPointInsideObject(point))
			{
				return area;
			}
		}
				
		return null;
	}
		
	/// <summary>
	/// Called at the start of MoveProcessor, so areas removed since the last frame drop out before
	/// movement is checked.
	/// </summary>
	public void ClearInvilidItemsInAreas()
	{
		// remove items null da lista
		list_groundAreas.RemoveAll(x => x == null);
		list_wallArea.RemoveAll(x => x == null);
	}
		
	/// <summary>
	/// Drops entries from the front until there is room, so the history keeps the newest
	/// i_lastPositionMaxCash points in order.
	/// </summary>
	private void AddLastPosition(Vector2 posi){
		while(list_lastPosition.Count >= i_lastPositionMaxCash)
			list_lastPosition.RemoveAt(0);
				
		list_lastPosition.Add(posi);
	}
		
	/// <summary>
	/// Chooses where a moved point may end up. By default the previous point is kept. If a stored
	/// position lies on ground, the new point is clamped into that ground. If the new point lies
	/// inside a wall, it is projected out of the wall but kept inside ground. Otherwise, if the new
	/// point is on ground, it is accepted as it is. b_inWallLimit tells the caller that a wall
	/// stopped the point.
	/// </summary>
	public ValidPoint CalculateValidPoint(Vector2 lastPoint, Vector2 currentPoint)
	{
		ValidPoint output = new ValidPoint();
				
		//Primeiro so que preferuimos c ir andando na área de pontos iniciais
		Vector2 validPoint = lastPoint;
				
		// Se ele ta dentro da WallArea ele não pode sair de jeito nehum, logo o chão ou o DropArea deve ser calculado
		// Verifica se o novo ponto esta sobre a wall, se sim faz o calculo da area
		
		WallArea wall = GetWallAreaWithValidPoint(currentPoint);
		
		GroundArea dropArea = GetGroundAreaWithValidPoint(currentPoint);
		
		GroundArea lastGround = null;
		
		// Walks back through the history. The result comes from the newest stored position that is
		// still on ground (the loop does not reach index 0), limited to that ground.
		for(int i = list_lastPosition.Count-1; i > 0; i--)
		{
			// Clamping into the latest ground keeps a character that left every area from walking
			// further out.
			lastGround = GetGroundAreaWithValidPoint(list_lastPosition[i]);
			if(lastGround != null)
			{
				validPoint = lastGround.GetLimitPointInsideObject(currentPoint);
				break;
			}
		}
		
		bool b_dropAreaFound = false;
		
		// Se o novo ponto esta dentro de groundArea ele deve ser reconhecido como valido, e deve recalcular mesmo para a área de dropArea
		if(wall != null)
		{			
			output.b_inWallLimit = true;
			
			// Esse for faz para n sair do chao indo para uma região fora do chão onde esta a wallaerea
			if(!b_dropAreaFound)
			{
				Vector2 lastTestableGroundPoint = currentPoint;
				
				// The first pass tests the ground under the new point itself; later passes test
				// the ground under older stored positions, from the newest back.
				for(int i = list_lastPosition.Count-1; i > 0; i--)
				{
					dropArea = GetGroundAreaWithValidPoint(lastTestableGroundPoint);
					
					if(dropArea != null)
					{
						Vector2 outsidePoint = ProcessPointExternal(wall , dropArea, lastPoint, currentPoint, out b_dropAreaFound);
						
						if(b_dropAreaFound)
						{
							validPoint = outsidePoint;

							break;
						}
					}
					
					lastTestableGroundPoint = list_lastPosition[i];
				}
			}
			
			if(!b_dropAreaFound)
			{
				// Used when no projection lands on ground: the point is pushed out of the wall,
				// then pulled back into the last known ground if one was found.
				validPoint = wall.GetOutSidePointBasedInColliderDif(currentPoint);
				
				// Faz a validação do ponto com base no chão
				if(lastGround != null)
				{
					validPoint = lastGround.GetLimitPointInsideObject(validPoint);
				}	
			}	
		}	
		// Se o ponto atual esta na área de chão, ele é valido
		else if(dropArea != null)
		{
			validPoint = currentPoint;
			
			b_dropAreaFound = true;
		}

		output.v2_point = validPoint;
		return output;
	}
		
	/// <summary>
	/// Repeatedly projects the segment from testABLastPoint to testPoint out of insideObj and
	/// accepts the first result that lies inside outsideObj but not inside insideObj. After each
	/// failure it moves the test point to the projection and the segment start to the next older
	/// stored position. If the history runs out, it returns the last projection with validPoint
	/// false; with a null object it returns lastPoint.
	/// </summary>
	public Vector2 ProcessPointExternal(AABBObject insideObj, AABBObject outsideObj, Vector2 lastPoint, Vector2 currentPoint, out bool validPoint)
	{
				
		Vector2 testPoint = currentPoint;
		Vector2 testABLastPoint = lastPoint;
		Vector2 output = lastPoint;
		validPoint = false;		
				
		if(insideObj == null || outsideObj == null)
		{
			return output;
		}
				
		//tem q varrer todos os pontos
		for(int i = list_lastPosition.Count-1; i >= 0; i--){
			//calcula o ponto fora do AB
			if(insideObj == null || outsideObj == null)
			{
				return output;
			}
					
			output = insideObj.GetLimitPointOutSideObject(testABLastPoint,testPoint);
			
			if(outsideObj.CheckPointInsideObject(output))
			{					
				//se estiver dentro do ac
				if(!insideObj.CheckPointInsideObject(output))
				{
					// se n estivr dentro do AB o ponto é valido
					validPoint = true;
					break;
				}
				else
				{	
					// se tiver vai para o proximo ponto				
					testPoint = output;
					testABLastPoint = list_lastPosition[i];
				}
			}
			else
			{
				//se n estivr dentro do AC
				testPoint = output;
				testABLastPoint = list_lastPosition[i];
			}
		}		
	
		return output;
	}
		
	/// <summary>
	/// Moves the character for one frame. The state chooses a mover (damage, captured, block,
	/// frozen or normal), the resulting displacement and velocity are applied, and then the
	/// position is validated: grounded characters clamp the body and copy it into the ground
	/// reference, while airborne ones clamp the ground reference and test for landing. Finally the
	/// position snaps to pixels and facing follows velocity.
	/// </summary>
	private void MoveProcessor(){
		
		ClearInvilidItemsInAreas();
		
		// Caso ele precise mexer no X faz aqui
		f_displacementToAddInXAxis = 0.0f;
		// Caso ele precise mexer no Y faz aqui
		f_displacementToAddInYAxis = 0.0f;
		
		
		// Positions from before the move, used as the fallback points in CalculateValidPoint.
		Vector2 lastPlayerPosition = new Vector2(base.transform.position.x,base.transform.position.y);
		Vector2 lastGroundReferencePosition = new Vector2(GetGroundReference().x,GetGroundReference().y);
				
		// Player Derrotado		
		if(GetPlayerState() == PLAYER_STATES.DEAD)
		{
			if(b_damageMovement)
			{
				MoveDamage();
			}
		}
		// Player recebendo dano
		else if(GetPlayerState() == PLAYER_STATES.RECEIVE_DAMAGE || GetPlayerState() == PLAYER_STATES.STUN)
		{
			if(b_damageMovement)
			{
				MoveDamage();
			}
		}
		else if(GetAnyCapturedState())
		{
			MoveCaptured();
		}
		else if(GetPlayerState() == PLAYER_STATES.BLOCK)
		{
			MoveBlock();
		}
		// Player não pode se movimentar
		else if(GetPlayerState() != PLAYER_STATES.IDLE && GetPlayerState() != PLAYER_STATES.WALK && GetPlayerState() != PLAYER_STATES.RUN && GetPlayerState() != PLAYER_STATES.ATTACK && GetPlayerState() != PLAYER_STATES.JUMP  && GetPlayerState() != PLAYER_STATES.JUMP_PREPARE  && GetPlayerState() != PLAYER_STATES.JUMP_ATTACK)
		{
			b_cancelXRun = true;
			b_cancelYRun = true;
			v3_currentVelocity = Vector3.zero;
			base.transform.rotation = new Quaternion(0.0f,0.0f,0.0f,1.0f);
		}
		// Player normal
		else
		{
			MoveX();
			MoveY();	

			base.transform.rotation = new Quaternion(0.0f,0.0f,0.0f,1.0f);
		}
		
		// Ends a run only when neither axis has input this frame.
		if(b_cancelXRun && b_cancelYRun) 
			b_inRun = false;
			
		// The displacement is also applied to the floor point, so depth moves in the air change
		// which lane the character lands on.
		v3_groundReferencePosition.x += f_displacementToAddInXAxis;
		v3_groundReferencePosition.y += f_displacementToAddInYAxis;
		
		base.transform.position = new Vector3(base.transform.position.x + f_displacementToAddInXAxis,base.transform.position.y + f_displacementToAddInYAxis,base.transform.position.z);
		// Translate moves in local space, scaled by the frame time.
		base.transform.Translate(v3_currentVelocity * GlobalUtils.GetFrameTime());
				
		Vector2 currentPlayerPosition = new Vector2(base.transform.position.x,base.transform.position.y);
		
		Vector2 currentGroundReferencePosition = new Vector2(GetGroundReference().x,GetGroundReference().y);
		
		// On the ground the body itself is validated, so walls and ground edges stop the character
		// directly.
		if(!b_inAir)
		{
			Vector2 validPlayerPosition = new Vector2(base.transform.position.x,base.transform.position.y);				
			
			// Limita o player pelo x da camera posicionando ele da borda para dar o efeito de continuo no espço da camera 
			
			// Retorna o tamanho dos extremos em X, essa distancia não pode ser maior que a distancia da camera esquerda e direita, usar o sinal de > 
			
			float f_rightXDistance = info_playerAnchors.v3_upperRightAnchor.x;
			float f_leftXDistance = info_playerAnchors.v3_lowerLeftAnchor.x;
			
			ValidPoint vp = new ValidPoint();
			vp.v2_point = validPlayerPosition;
			vp =  CalculateValidPoint(lastPlayerPosition, currentPlayerPosition);
			validPlayerPosition = vp.v2_point;
			
			// Keeps the body inside the camera using the anchor offsets. With a lower-left anchor
			// x of -0.3, an upper-right anchor x of 0.3 and camera bounds 10 to 20, x is clamped
			// to 10.3 to 19.7, so both edges stay inside the view. Enemies are never clamped, and
			// players only while b_lockPlayerInCamera is on.
			if(!IsEnemy() && b_lockPlayerInCamera)
				validPlayerPosition.x = Mathf.Clamp(validPlayerPosition.x, StageController.Instance().go_lowerLeftCameraReference.transform.position.x-f_leftXDistance, StageController.Instance().go_upperRightCameraReference.transform.position.x-f_rightXDistance);
			
			if(GetAnyCapturedState())
			{
				// A held character keeps the y set by MoveCaptured rather than the validated floor
				// y.
				validPlayerPosition.y = base.transform.position.y;
			}
			base.transform.position = new Vector3(validPlayerPosition.x,validPlayerPosition.y,base.transform.position.z);			
						
			// A held character's floor stays at the grabber's floor y; otherwise the floor point
			// simply follows the body.
			if(b_lockedYReference)
			{
				v3_groundReferencePosition = new Vector3(base.transform.position.x, f_lastYReference,base.transform.position.z);
			}
			else
			{
				v3_groundReferencePosition = base.transform.position;
			}
			
			AddLastPosition(new Vector2(base.transform.position.x,base.transform.position.y));
			
		}
		else
		{
			// A held character in the air keeps its body y and uses the locked grabber floor as
			// its ground reference.
			if(GetAnyCapturedState())
			{
				Vector2 validGroundPosition = new Vector2(base.transform.position.x,f_lastYReference);											
				
				base.transform.position = new Vector3(validGroundPosition.x,base.transform.position.y,base.transform.position.z);
				
				v3_groundReferencePosition = new Vector3(validGroundPosition.x,validGroundPosition.y,v3_groundReferencePosition.z);
				
			}
			else
			{
		
				// An airborne character validates the floor point, not the body, so a jump over a
				// ground edge is judged by where the character would land.
				Vector2 validGroundPosition = new Vector2(v3_groundReferencePosition.x,v3_groundReferencePosition.y);			
							
				// Limita o player pelo x da camera posicionando ele da borda para dar o efeito de continuo no espço da camera 						
				float f_rightXDistance = info_playerAnchors.v3_upperRightAnchor.x;
				float f_leftXDistance = info_playerAnchors.v3_lowerLeftAnchor.x;
				
				ValidPoint vp = new ValidPoint();
				vp.v2_point = validGroundPosition;
				vp =  CalculateValidPoint(lastGroundReferencePosition, currentGroundReferencePosition);
				validGroundPosition = vp.v2_point;
				
				// In the air enemies are still left unclamped, but players are clamped whatever
				// b_lockPlayerInCamera says.
				if(!IsEnemy())
					validGroundPosition.x = Mathf.Clamp(validGroundPosition.x, StageController.Instance().go_lowerLeftCameraReference.transform.position.x-f_leftXDistance, StageController.Instance().go_upperRightCameraReference.transform.position.x-f_rightXDistance);
							
				// Caso tenha parado no aré de wall time deve voltar a posição antiga
				if(vp.b_inWallLimit)
				{
					v3_groundReferencePosition.x -= f_displacementToAddInXAxis;
					v3_groundReferencePosition.y -= f_displacementToAddInYAxis;
					
					//assim ele fica para tras no x necessario fazer um scroll mais lento para q o player trave  
					base.transform.position = new Vector3(base.transform.position.x - f_displacementToAddInXAxis,base.transform.position.y - f_displacementToAddInYAxis,base.transform.position.z);
				}
				
				if(!IsEnemy())
					validGroundPosition.x = Mathf.Clamp(validGroundPosition.x, StageController.Instance().go_lowerLeftCameraReference.transform.position.x-f_leftXDistance, StageController.Instance().go_upperRightCameraReference.transform.position.x-f_rightXDistance);
				
				// The body x follows the validated floor x, which overrides any horizontal
				// movement Translate gave the body this frame.
				base.transform.position = new Vector3(validGroundPosition.x,base.transform.position.y,base.transform.position.z);
				
				v3_groundReferencePosition = new Vector3(validGroundPosition.x,validGroundPosition.y,v3_groundReferencePosition.z);
			}
						
			// Landing: the body has fallen below its floor point. Knockback, air and run flags
			// end, the body snaps to the floor, and jump states return to IDLE.
			if(base.transform.position.y < v3_groundReferencePosition.y)
			{
				b_touchGround = true;
				
				// The shake requested by the last hit fires only if the character is stunned or
				// dead when it lands; otherwise the request is kept for a later landing.
				if(b_shakeCamInNextGroundTouch)
					if(GetPlayerState() == PLAYER_STATES.STUN || GetPlayerState() == PLAYER_STATES.DEAD)
					{
						b_shakeCamInNextGroundTouch = false;
						StageController.Instance().camControl_camera.MakeShake();
					}
				
				b_damageMovement = false;
				b_inAir = false;
				b_inAirborne = false;
				b_inRun = false;
				
				// Se cair em cima do player em pleno ar o solta no chao vulgo Fim da dash de pulo andando
				if(enum_playerState == PLAYER_STATES.JUMP_ATTACK || enum_playerState == PLAYER_STATES.JUMP)
				{
					b_attackInAction = false;
					enum_playerState = PLAYER_STATES.IDLE;
				}									
				
				if(b_lockedYReference)
				{
					base.transform.position = new Vector3(base.transform.position.x, f_lastYReference,base.transform.position.z);
				}
				else
				{
					base.transform.position = new Vector3(base.transform.position.x, v3_groundReferencePosition.y,base.transform.position.z);
				}
				
				// Turns the jump configuration's recovery flag into b_groundRecovery, which
				// freezes movement until an animation completes into IDLE.
				if(b_testGroundCheckRecovery)
				{
					b_testGroundCheckRecovery = false;
					b_groundRecovery = true;
				}
				
				// Caso seja uma ação de chao ela pode sair do loop natural que ele faz de ficar caido e som 
				if(GetPlayerState() == PLAYER_STATES.STUN)
				{
					b_makeStunLoop = false;
					
					// Bom natural do jogador para ele sair do loop
					if(UnityEngine.Random.Range(0,100) < 60)
					{
						b_makeStunLoop = info_basicAnimations.b_stunAnimationLoop;
					}
				}
				
				v3_currentVelocity = Vector3.zero;
				
				// Held characters land without the landing sound.
				if(!GetAnyCapturedState())
					PlaySound(info_audio.list_land);

				AddLastPosition(new Vector2(base.transform.position.x,base.transform.position.y));

			}
			else
			{
				// In the air the history records the floor point, so wall projection compares
				// floor points with floor points.
				AddLastPosition(new Vector2(v3_groundReferencePosition.x,v3_groundReferencePosition.y));
			}
			
		}	
		// Rounds x and y to the pixel grid and forces z to zero.
		base.transform.position = new Vector3(GlobalUtils.GetPixelPosition(base.transform.position.x),GlobalUtils.GetPixelPosition(base.transform.position.y),0f); // Ajuste fino do Trunc 
		
		// Facing follows the sign of the horizontal velocity only in free states. A zero x
		// velocity keeps the current facing, so stopping never flips the character.
		if(GetPlayerState() != PLAYER_STATES.DEAD && GetPlayerState() != PLAYER_STATES.STUN && GetPlayerState() != PLAYER_STATES.RECEIVE_DAMAGE && GetPlayerState() != PLAYER_STATES.BLOCK && !GetAnyCapturedState() && !GetAnyGrabState() && !b_lockeFlip)
		{
			//caso o jogador mude drasticamente de direção o valor fica em zero no eixo x
			if(v3_currentVelocity.x > 0.0f)
			{
				b_right = true;
			}
			else if(v3_currentVelocity.x < 0.0f)
			{
				b_right = false;
			}
		}	
	}
		
	/// <summary>
	/// Picks the horizontal speed by priority: a frozen jump preparation or ground recovery first,
	/// then the lunge of the active ground attack, then air mobility, then walk or run. Lunge
	/// example: displacement 3, drag 0.5, minimum 1 gives speeds 3, 2.5, 2, 1.5, 1, 1, and so on. A
	/// trigger frame replaces the speed with its own value.
	/// </summary>
	private void MoveX () 
	{
		f_displacementToAddInXAxis = 0.0f;
		
		if(b_prepareJump || b_groundRecovery)
		{
			v3_currentVelocity.x  = 0.0f;
			
			return;
		}
		
		float testHorizontalSpeed = 0.0f;
		
		// A run can only start on the ground and outside an attack; it then lasts until both
		// cancel flags are set.
		if(playerIn_input.MakeRun && !b_inAir && !b_attackInAction)
		{
			b_inRun = true;
		}
													
		// Jump attacks are left out here and keep normal air control.
		if(b_attackInAction && GetPlayerState() != PLAYER_STATES.JUMP_ATTACK)
		{
			testHorizontalSpeed = f_currentAttackVelocity;

			if(!PlayerLookingToRight())
				testHorizontalSpeed = -f_currentAttackVelocity;

			f_currentAttackVelocity  -= GetLastAttackInfo().f_attackDisplacementDrag;

			if (f_currentAttackVelocity < GetLastAttackInfo().f_attackMinDisplacementInX)
			{
				f_currentAttackVelocity = GetLastAttackInfo().f_attackMinDisplacementInX;
			}

			// Applied after the decay, so the trigger value is the speed used from the next frame
			// on.
			if(b_attackTriggerModification)
			{
				f_currentAttackVelocity = f_currentAttackVelocityTrigger;
			}
		}
		else if(b_inAir)
		{
			if(playerIn_input.RightPressed)
			{
				testHorizontalSpeed = info_movement.f_inAirHorizontalMobility;
				
				if(b_inRun)
					testHorizontalSpeed = info_movement.f_inAirRunningHorizontalMobility;
			}
			else if(playerIn_input.LeftPressed)
			{
				testHorizontalSpeed = -info_movement.f_inAirHorizontalMobility;					
				
				if(b_inRun)
					testHorizontalSpeed = -info_movement.f_inAirRunningHorizontalMobility;		
			}
			else{
				b_cancelXRun = true;				
				testHorizontalSpeed = 0.0f;
			}
		}
		else if(playerIn_input.RightPressed)
		{			
			b_cancelXRun = false;
			testHorizontalSpeed = info_movement.f_walkHorizontalVelocity;
			
			if(b_inRun)
				testHorizontalSpeed = info_movement.f_runHorizontalVelocity;

		}
		else if(playerIn_input.LeftPressed)
		{
			b_cancelXRun = false;
			testHorizontalSpeed = -info_movement.f_walkHorizontalVelocity;
			
			if(b_inRun)
				testHorizontalSpeed = -info_movement.f_runHorizontalVelocity;
		}
		else
		{
			b_cancelXRun = true;
			testHorizontalSpeed = 0.0f;
		}
		
		v3_currentVelocity.x = testHorizontalSpeed;
		
		// In the air the horizontal move also becomes a direct displacement, which MoveProcessor
		// adds to the floor point.
		if(b_inAir)
		{
			f_displacementToAddInXAxis = v3_currentVelocity.x * GlobalUtils.GetFrameTime();
		}

	}
		
	/// <summary>
	/// Handles jump start, vertical lane walking on the ground and vertical motion in the air. Jump
	/// example: velocity 10, drag 0.1, minimum drag 0.5 gives a factor of 10, 9, 8.1 and so on,
	/// while ten percent of the factor is above 0.5; below a factor of 5 it loses 0.5 per frame.
	/// Once it goes negative it is reset and the fall velocity is added each frame. Up and down in
	/// the air move the floor point in depth instead.
	/// </summary>
	private void MoveY ()
	{
		f_displacementToAddInYAxis = 0.0f;
		
		if(b_groundRecovery || b_prepareJump)
		{
			v3_currentVelocity.y  = 0.0f;
			return;
		}
		
		if(b_attackInAction && GetPlayerState() != PLAYER_STATES.JUMP_ATTACK)
		{
			v3_currentVelocity.y = 0.0f;
			b_cancelYRun = true;
			return;
		}
		
		float testVerticalSpeed = 0.0f;
	
		// passa a velocidade pulando para Downward
		if(!b_inAir && playerIn_input.JumpDown && !b_prepareJump && !b_makeJump && info_jump.b_enableJump)
		{
			
			if(info_jump.b_prepareJump)
			{
				b_prepareJump = true;
			}
			else
			{
				b_makeJump = true;
			}
		}	
		
		if(b_makeJump)
		{
			b_makeJump = false;
			
			b_inAir = true;
			f_currentJumpFactor = info_jump.f_jumpVelocity;
			
			// Forca o pulo a iniciar de um chao correto
			v3_groundReferencePosition = base.transform.position;
			
			v3_currentVelocity.y = 0;
			
			PlaySound(info_audio.list_jump);
		}
		// MOving Test
		if(!b_inAir)
		{
			if(playerIn_input.UpPressed)
			{
				b_cancelYRun = false;
				testVerticalSpeed = info_movement.f_walkVerticalVelocity;
				if(b_inRun)
					testVerticalSpeed = info_movement.f_runVerticalVelocity;
			}
			else if(playerIn_input.DownPressed)
			{
				b_cancelYRun = false;
				testVerticalSpeed = -info_movement.f_walkVerticalVelocity;
				
				if(b_inRun)
					testVerticalSpeed = -info_movement.f_runVerticalVelocity;
			}
			else
			{
				b_cancelYRun = true;
				testVerticalSpeed = 0.0f;
			}
		}
		else
		{
			// Pulando
			// Movimento na area no ar
			
			if(f_currentJumpFactor > 0.0f)
			{
				float jumpOptiomizeRealDrag = info_jump.f_jumpDrag * f_currentJumpFactor;
				
				if(jumpOptiomizeRealDrag < info_jump.f_jumpRealDragMin)
				{
					jumpOptiomizeRealDrag = info_jump.f_jumpRealDragMin;
				}
				
				f_currentJumpFactor  -=  jumpOptiomizeRealDrag;
				
				testVerticalSpeed = f_currentJumpFactor;
				
				if(f_currentJumpFactor < 0)
				{
					f_currentJumpFactor = 0.0f;	
					testVerticalSpeed = v3_currentVelocity.y + info_jump.f_jumpFallVelocity * GlobalUtils.GetFrameTime();
				}
			}
			else
			{
				testVerticalSpeed = v3_currentVelocity.y + info_jump.f_jumpFallVelocity * GlobalUtils.GetFrameTime();
			}
						
			
			
			if(playerIn_input.UpPressed)
			{
				b_cancelYRun = false;
				
				bool validMove = false;
				// Depth moves in the air are allowed only while the floor point is below the upper
				// edge of its current area. With no area list, a fixed upper limit is used
				// instead; an empty list allows no move.
				if(list_groundAreas != null)
				{
					if(list_groundAreas.Count > 0)
					{
						GroundArea areaYInTheInAirMove = GetGroundAreaWithValidPoint(GetGroundReference());
						
						if(areaYInTheInAirMove != null)
						{
							
							if(GetGroundReference().y < areaYInTheInAirMove.GetUpperRightPoint().y)
							{
								validMove = true;
							}
						}
					}
				}else if(GetGroundReference().y < info_movement.f_upperLimitToWalk)
				{
					validMove = true;
				}
				
									
				if(validMove)
				{	float aux = info_movement.f_inAirVerticalMobility;
					
					if(b_inRun)
						aux = info_movement.f_inAirRunningVerticalMobility;
					
					f_displacementToAddInYAxis = aux * GlobalUtils.GetFrameTime();
				}
				
			}
			else if(playerIn_input.DownPressed)
			{
				b_cancelYRun = false;
				
				// Same rule as moving up, against the lower edge of the current area or the fixed
				// lower limit.
				bool validMove = false;
				if(list_groundAreas != null)
				{
					if(list_groundAreas.Count > 0)
					{
						GroundArea areaYInTheInAirMove = GetGroundAreaWithValidPoint(GetGroundReference());
						
						if(areaYInTheInAirMove != null)
						{
							if(GetGroundReference().y > areaYInTheInAirMove.GetLowerLeftPoint().y)
							{
								validMove = true;
							}
						}
					}
				}else if(GetGroundReference().y > info_movement.f_lowerLimitToWalk)
				{
					validMove = true;
				}
				
				if(validMove)
				{
					float aux = info_movement.f_inAirVerticalMobility;
					
					if(b_inRun)
						 aux = info_movement.f_inAirRunningVerticalMobility;
					
					f_displacementToAddInYAxis = -(aux * GlobalUtils.GetFrameTime());
				}
				
				
			}
			else if(GetPlayerState() != PLAYER_STATES.JUMP_ATTACK)
			{
				b_cancelYRun = true;
			}
			
		}
		
		// Sempre faz os calculos de first ou not
		if(b_inAir && b_inRun)
		{
			b_cancelYRun = false;
		}
		
		// A negative vertical speed marks the fall phase for animation choice.
		if(testVerticalSpeed <0)
		{
			b_inAirborne = true;
		}
		else
		{
			b_inAirborne = false;
		}

		// Copied every frame; it only has an effect when the next landing turns it into
		// b_groundRecovery.
		b_testGroundCheckRecovery = info_jump.b_groundRecoveryFromJump;

		v3_currentVelocity.y = testVerticalSpeed;
		
	}
		
	/// <summary>
	/// Knockback movement. Horizontal speed applies only in the air, against the facing direction;
	/// ReceiveHit turns the character toward the attacker, so the push goes away from the attacker.
	/// Example: speed 4, drag 0.1, minimum drag 0.2, minimum speed 1 gives 4, then 3.6, then 3.24
	/// and so on, with the per-frame loss never below 0.2 and the speed never below 1. The vertical
	/// motion uses the damage gravity constants.
	/// </summary>
	private void MoveDamage()
	{
		//Anda em X
		float testHorizontalSpeed = 0.0f;
	
		b_cancelXRun = true;
		
		if(b_inAir)
		{
			
			float realDamageDrag = f_currentHorizontalDragFromReceivedDamage * f_currentHorizontalVelocityFromReceivedDamage;
			
			if(realDamageDrag < f_currentHorizontalMinDragFromReceivedDamage)
			{
				realDamageDrag = f_currentHorizontalMinDragFromReceivedDamage;
			}
			
			f_currentHorizontalVelocityFromReceivedDamage -= realDamageDrag;
			
			if(f_currentHorizontalVelocityFromReceivedDamage < f_currentHorizontalMinVelocityFromReceivedDamage)
			{
				f_currentHorizontalVelocityFromReceivedDamage = f_currentHorizontalMinVelocityFromReceivedDamage;				
			}


			testHorizontalSpeed = -f_currentHorizontalVelocityFromReceivedDamage;
			
			if(!PlayerLookingToRight())
				testHorizontalSpeed = f_currentHorizontalVelocityFromReceivedDamage;


		}
		else
		{
			testHorizontalSpeed = 0.0f;
		}
		
		v3_currentVelocity.x = testHorizontalSpeed;
				
		if(b_inAir)
		{
			// The floor point drifts with the knockback so the character lands where the push
			// carried it.
			v3_groundReferencePosition.x += v3_currentVelocity.x * GlobalUtils.GetFrameTime();
		}
		
		//Anda em Y
		float testVerticalSpeed = 0.0f;
		
		b_cancelYRun = true;

		// A velocidade de subida para emular gravida eh feito aqui ele tem q descer igual na descida do pulo kkkk
		if(f_currentJumpFactor > 0.0f)
		{
			float jumpOptiomizeRealDrag = info_damage.f_damageDrag * f_currentJumpFactor;
			
			if(jumpOptiomizeRealDrag < info_damage.f_damageRealDragMin)
			{
				jumpOptiomizeRealDrag = info_damage.f_damageRealDragMin;
			}
			
			f_currentJumpFactor  -=  jumpOptiomizeRealDrag;
			
			testVerticalSpeed = f_currentJumpFactor;
			
			if(f_currentJumpFactor < 0)
			{
				f_currentJumpFactor = 0.0f;	
				testVerticalSpeed = v3_currentVelocity.y + info_damage.f_damageFallVelocity * GlobalUtils.GetFrameTime();
			}
		}
		else
		{
			testVerticalSpeed = v3_currentVelocity.y + info_damage.f_damageFallVelocity * GlobalUtils.GetFrameTime();
		}
		


		
		if(testVerticalSpeed  < 0)
		{
			b_inAirborne = true;
		}
		else
		{
			b_inAirborne = false;
		}
		
		v3_currentVelocity.y = testVerticalSpeed;
		
	}
		
	/// <summary>
	/// Pushback after a blocked hit. It uses the blocked-hit drag values for x and the damage drag
	/// for the rise, but falls with the jump fall velocity once the rise is spent. On the ground
	/// the vertical speed is zero.
	/// </summary>
	private void MoveBlock()
	{
		//Anda em X
		float testHorizontalSpeed = 0.0f;
	
		b_cancelXRun = true;
		
		if(b_inAir)
		{
			
			float realDamageDrag = f_currentHorizontalDragFromBlockedHit * f_currentHorizontalVelocityFromBlockedHit;
			
			if(realDamageDrag < f_currentHorizontalMinDragFromBlockedHit)
			{
				realDamageDrag = f_currentHorizontalMinDragFromBlockedHit;
			}
			
			f_currentHorizontalVelocityFromBlockedHit -= realDamageDrag;
			
			if(f_currentHorizontalVelocityFromBlockedHit < f_currentHorizontalMinVelocityFromBlockedHit)
			{
				f_currentHorizontalVelocityFromBlockedHit = f_currentHorizontalMinVelocityFromBlockedHit;				
			}


			testHorizontalSpeed = -f_currentHorizontalVelocityFromBlockedHit;
			
			if(!PlayerLookingToRight())
				testHorizontalSpeed = f_currentHorizontalVelocityFromBlockedHit;


		}
		else
		{
			testHorizontalSpeed = 0.0f;
		}
		
		v3_currentVelocity.x = testHorizontalSpeed;
				
		// quando esta no chão ele tem q ficar fixo no eixo x
		if(b_inAir)
		{
			v3_groundReferencePosition.x += v3_currentVelocity.x * GlobalUtils.GetFrameTime();
		}
		
		v3_currentVelocity.x = testHorizontalSpeed;
		
		//Anda em Y
		float testVerticalSpeed = 0.0f;
		
		b_cancelYRun = true;

		// A velocidade de subida para emular gravida eh feito aqui ele tem q descer igual na descida do pulo kkkk
		if(f_currentJumpFactor > 0.0f)
		{
			float jumpOptiomizeRealDrag = info_damage.f_damageDrag * f_currentJumpFactor;
			
			if(jumpOptiomizeRealDrag < info_damage.f_damageRealDragMin)
			{
				jumpOptiomizeRealDrag = info_damage.f_damageRealDragMin;
			}
			
			f_currentJumpFactor  -=  jumpOptiomizeRealDrag;
			
			testVerticalSpeed = f_currentJumpFactor;
			
			if(f_currentJumpFactor < 0)
			{
				f_currentJumpFactor = 0.0f;	
				testVerticalSpeed = v3_currentVelocity.y + info_damage.f_damageFallVelocity * GlobalUtils.GetFrameTime();
			}
		}
		else if(b_inAir)
		{
			testVerticalSpeed = v3_currentVelocity.y + info_jump.f_jumpFallVelocity * GlobalUtils.GetFrameTime();
		}
				
		// Prevents a blocked pushback landing from triggering ground recovery.
		b_testGroundCheckRecovery = false;
		b_inAirborne = false;
		
		v3_currentVelocity.y = testVerticalSpeed;
		
	}
		
	/// <summary>
	/// Moves a held character so that its captured anchor sits exactly on the grabber's grab
	/// anchor, and picks the pose from the grabber's anchor angle. Angle example: an anchor at 300
	/// degrees with the captive facing right gives 60, which is HORIZONTAL; an anchor at 180 gives
	/// VERTICAL either way. Alternating left and right presses count toward escape.
	/// </summary>
	private void MoveCaptured()
	{
		if(GetPlayerWhoCapturedMe() != null)
		{
			AdjustCapturesPivo(false,false);
			
			Vector3 v3_anchorReference = GetPlayerWhoCapturedMe().transform.position + GetPlayerWhoCapturedMe().info_grab.v3_grabAnchorPosition;
			
			Vector3 v3_myCollider = base.transform.position + info_grab.v3_capturedAnchorPosition;
			
			Vector3 v3_move = v3_anchorReference - v3_myCollider;
			
			base.transform.position += v3_move;
			
			// Marks the captive airborne so MoveProcessor takes the in-air path with the locked
			// floor y.
			b_inAir = true;
						
			// Caso ele se vire para o lado oposto da rotação q ele estava eu teria q adiconar 180* - anchor.rot.z para poder pegalo corretamente no otro orientação do player
			float orientedRotation = GetPlayerWhoCapturedMe().info_grab.quat_grabAnchorRotation.eulerAngles.z;
			
			if(PlayerLookingToRight())
			{
				orientedRotation = Mathf.Abs(orientedRotation-360);
			}
						
			if(orientedRotation > 25 && orientedRotation <= 115)
			{
				enum_capturedPosition = CAPTURED_POSITION.HORIZONTAL;
			}
			else if (orientedRotation > 115 && orientedRotation <= 225)
			{
				enum_capturedPosition = CAPTURED_POSITION.VERTICAL;	
			}
			else
			{
				enum_capturedPosition = CAPTURED_POSITION.NORMAL;					
			}
			
			b_cancelXRun = true;
			b_cancelYRun = true;
			
			v3_currentVelocity = Vector3.zero;
			
			// Only alternating presses count, and the first counted press must be right. Right,
			// left, right gives three moves; right, right gives one.
			if(playerIn_input.RightDown && !b_lastDirectionPressedInCaptureIsRight)
			{
				i_currentMovesToBreakCapture++;
				b_lastDirectionPressedInCaptureIsRight = !b_lastDirectionPressedInCaptureIsRight;
			}
			else if(playerIn_input.LeftDown && b_lastDirectionPressedInCaptureIsRight)
			{
				i_currentMovesToBreakCapture++;
				b_lastDirectionPressedInCaptureIsRight = !b_lastDirectionPressedInCaptureIsRight;
			}
						
			// Verifica se pode sair
			if(i_currentMovesToBreakCapture >= info_grab.i_totalMovesToBreakCapture)
			{
				// A self-call also tells the grabber, so both sides are freed in the same call.
				BreakGrab(true);
			}
		}
	}
		
	/// <summary>
	/// Starts a knockback launch. The previous vertical velocity is zeroed so the new rise doesn't
	/// add to an old fall, and the floor point is reset only when grounded, so a hit in mid-air
	/// keeps the original floor.
	/// </summary>
	private void DamageJump(float horizontalVelocity, float horizontalMinVelocity, float horizontalVelocityDrag, float horizontalMinVelocityDrag, float jumpFactor)
	{		
		//Faz o jogador voar
		b_damageMovement = true;
		
		f_currentHorizontalVelocityFromReceivedDamage = horizontalVelocity;
		f_currentHorizontalMinVelocityFromReceivedDamage = horizontalMinVelocity;	
		f_currentHorizontalDragFromReceivedDamage = horizontalVelocityDrag;
		f_currentHorizontalMinDragFromReceivedDamage = horizontalMinVelocityDrag;
		
		//retira a chance de ficar subindo e descendo no ar por isso reseta o valor anterior
		v3_currentVelocity.y = 0.0f;
			
		f_currentJumpFactor = jumpFactor;
		
		// Forca o pulo a iniciar de um chao correto
		if(!b_inAir)
		{
			v3_groundReferencePosition = base.transform.position;
		}
		
		b_inAir = true;
	}
		
	/// <summary>
	/// A block can start only from IDLE, WALK or RUN on the ground, outside attacks and recovery.
	/// Once in BLOCK, it lasts exactly as long as the button is held.
	/// </summary>
	private void BlockProcessor()
	{
		if(playerIn_input.BlockPressed && !b_groundRecovery && !b_attackInAction && !InAir() && (GetPlayerState() == PLAYER_STATES.IDLE || GetPlayerState() == PLAYER_STATES.WALK || GetPlayerState() == PLAYER_STATES.RUN))
		{
			b_block = true;
		} 
		else if(GetPlayerState() == PLAYER_STATES.BLOCK)
		{
			b_block = playerIn_input.BlockPressed;
		}
		else
		{
			b_block = false;
		}
	}
		
	// Atualiza variaveis que definem maquinas de estado
	private void AttackProcessor()
	{
		if(playerIn_input == null)return;
		
		// During any special, this character's or the stage's, the timers freeze as well, because
		// this return comes before them.
		if(GetPlayerState() == PLAYER_STATES.SPECIAL_ATTACK_START || GetPlayerState() == PLAYER_STATES.SPECIAL_ATTACK_END || GetPlayerState() == PLAYER_STATES.SPECIAL_ATTACK_IN_ACTION || StageController.Instance().GetSpecialInAction())
		{
			return;
		}

		//Clear Hit count
		if(f_currentTimeToClearHits > 0.0f)
		{
			f_currentTimeToClearHits -= GlobalUtils.GetFrameTime();
		}
		else
		{
			f_currentTimeToClearHits = 0.0f;
			
			i_hits = 0;
		}
		
		if(f_currentTimeToDisableCombo > 0.0f)
		{
			f_currentTimeToDisableCombo -= GlobalUtils.GetFrameTime();
		}
		else
		{
			f_currentTimeToDisableCombo = 0.0f;
		}	
		
		// Once no attack is playing and the combo window has closed, the chain and the direction
		// buffer start over.
		if(!b_attackInAction)
		{
			if(f_currentTimeToDisableCombo <= 0.0f)
			{
				list_currrentAttacks.Clear();
				list_directionInputs.Clear();
			}
		}
		
		if(f_currentTimeToEnableNextComboAttack > 0.0f)
		{
			f_currentTimeToEnableNextComboAttack -= GlobalUtils.GetFrameTime();
		}
		else
		{
			f_currentTimeToEnableNextComboAttack = 0.0f;	
		}
	
		
		// A hold that goes without a confirmed hit until the timer runs out is released from the
		// grabber's side.
		if(GetPlayerState() == PLAYER_STATES.GRAB || GetPlayerState() == PLAYER_STATES.GRAB_ATTACK)
		{
			if(f_currentTimeToBreakGrab > 0.0f)
			{
				f_currentTimeToBreakGrab -= GlobalUtils.GetFrameTime();
			}
			else
			{
				BreakGrab(true);
			}
		}
		
		
		if(!GetAnyGrabState())
		{
			i_currentGrabHits = 0;
		}

		// Flags de acao que nao pode ser feitos os ataques
		if(GetPlayerState() == PLAYER_STATES.DEAD 
		|| GetPlayerState() == PLAYER_STATES.STUN 
		|| GetPlayerState() == PLAYER_STATES.RECEIVE_DAMAGE 
		|| GetPlayerState() == PLAYER_STATES.JUMP_ATTACK 
		|| GetPlayerState() == PLAYER_STATES.RECOVERY 
		|| GetPlayerState() == PLAYER_STATES.SPECIAL_ATTACK_START 
		|| GetPlayerState() == PLAYER_STATES.SPECIAL_ATTACK_END 
		|| GetPlayerState() == PLAYER_STATES.SPECIAL_ATTACK_IN_ACTION 
		|| GetAnyCapturedState() 
		|| b_groundRecovery)
		{
			return;	
		}
		
		// se estiver em ataque mas não no while especial, o player vai teclando não tem nada ver com combo em mano
		if(b_attackInAction)
		{
			//Direction Start (para frente comob)
			if(playerIn_input.RightDown)
			{
				if(PlayerLookingToRight())
				{
					list_directionInputs.Add(AttackInfo.DIRECTION.FORWARD);
				}
				else
				{
					list_directionInputs.Add(AttackInfo.DIRECTION.BACK);
				}
			}

			//Direction Start (para frente comob)
			if(playerIn_input.LeftDown)
			{
				if(!PlayerLookingToRight())
				{
					list_directionInputs.Add(AttackInfo.DIRECTION.FORWARD);
				}
				else
				{
					list_directionInputs.Add(AttackInfo.DIRECTION.BACK);
				}
			}

			// Caso tenha alguma variacao com os comandos 
			if(playerIn_input.UpDown)
			{
				list_directionInputs.Add(AttackInfo.DIRECTION.UP);
			}

			if(playerIn_input.DownDown)
			{
				list_directionInputs.Add(AttackInfo.DIRECTION.DOWN);
			}
		}
			
		//Special Attack
		if(playerIn_input.SpecialDown && !b_attackInAction  && info_attacks.attackInfo_special.b_attackEnabled && !InAir())
		{
			if(info_myPlayerStageInfo != null && info_myPlayerStageInfo.GetSpecial() >= info_special.f_power && !StageController.Instance().GetSpecialInAction())
			{
				info_myPlayerStageInfo.SetSpecial(0);
				
				StageController.Instance().SetPlayerWhoMadeSpecial(info_myPlayerStageInfo);

				SetStopAnimation(false);
				
				enum_playerState = PLAYER_STATES.SPECIAL_ATTACK_START;
				
				b_attackInAction = true;
				
				b_attackTriggerModification = false;
				
				list_currrentAttacks.Clear();
				list_directionInputs.Clear();
				list_currrentAttacks.Add(info_attacks.attackInfo_special);
				
				if(GetLastAttackInfo().b_forceVoice)
				{
					PlaySound(GetLastAttackInfo().list_voice);
				}
			}
		}
		//Grabbed atacks
		else if(GetAnyGrabState())
		{
			// Grab strikes start only from GRAB, not from GRAB_FIRST, GRAB_ATTACK or the release
			// and throw states. Each strike is added to the chain without clearing it, so
			// GetLastAttackInfo always returns the newest one.
			if(GetPlayerState() == PLAYER_STATES.GRAB)
			{
				// Verifica a direção para ataque direcional
				if(playerIn_input.PunchDown || playerIn_input.KickDown)
				{
					bool back = false;
					bool forward = false;
					
					if(playerIn_input.RightPressed)
					{
						if(PlayerLookingToRight())
						{
							forward = true;
						}
						else
						{
							back = true;
						}
					}
					
					if(playerIn_input.LeftPressed)
					{
						if(!PlayerLookingToRight())
						{
							forward = true;
						}
						else
						{
							back = true;
						}
					}
					
					// define uma acao especial caso exista nos arquivos de definição de ataque
					if(forward && info_attacks.attackInfo_grabForward.b_attackEnabled)
					{
						enum_playerState = PLAYER_STATES.GRAB_THROW;					
						
						b_attackInAction = true;
						
						b_missAttack = true;
						
						b_authorizePlayMissAttack = true;
						
						b_authorizePlayVoiceAttack = true;
						
						b_attackTriggerModification = false;
						
						list_currrentAttacks.Add(info_attacks.attackInfo_grabForward);
						
						f_currentAttackVelocity = GetLastAttackInfo().f_attackDisplacementInX;
						
						i_currentGrabHits = 0;
						
						GetPlayerCapturedByMe().Throw();
						
						if(GetLastAttackInfo().b_forceVoice)
						{
							PlaySound(GetLastAttackInfo().list_voice);						
							b_authorizePlayVoiceAttack = false;
						}
					}
					else if(back && info_attacks.attackInfo_grabBack.b_attackEnabled)
					{
						enum_playerState = PLAYER_STATES.GRAB_THROW;					
						
						b_attackInAction = true;
						
						b_missAttack = true;
						
						b_authorizePlayMissAttack = true;

						b_authorizePlayVoiceAttack = true;
						
						b_attackTriggerModification = false;
						
						list_currrentAttacks.Add(info_attacks.attackInfo_grabBack);
						
						f_currentAttackVelocity = GetLastAttackInfo().f_attackDisplacementInX;
						
						i_currentGrabHits = 0;
						
						GetPlayerCapturedByMe().Throw();

						if(GetLastAttackInfo().b_forceVoice)
						{
							PlaySound(GetLastAttackInfo().list_voice);						
							b_authorizePlayVoiceAttack = false;
						}
					}
					else if(i_currentGrabHits < info_grab.i_totalGrabHits && info_attacks.attackInfo_grabNormal.b_attackEnabled && GetPlayerState() != PLAYER_STATES.GRAB_ATTACK)
					{
						enum_playerState = PLAYER_STATES.GRAB_ATTACK;
						
						b_attackInAction = true;
						
						b_missAttack = true;
						
						b_authorizePlayMissAttack = true;
						
						b_authorizePlayVoiceAttack = true;
						
						b_attackTriggerModification = false;
						
						list_currrentAttacks.Add(info_attacks.attackInfo_grabNormal);
						
						f_currentAttackVelocity = GetLastAttackInfo().f_attackDisplacementInX;
						
						list_directionInputs.Clear();
						
						i_currentGrabHits++;
						
						if(GetLastAttackInfo().b_forceVoice)
						{
							PlaySound(GetLastAttackInfo().list_voice);						
							b_authorizePlayVoiceAttack = false;
						}
					}
					else 
						// Caso seja a ultima captura ele arremessa o player
					{
						enum_playerState = PLAYER_STATES.GRAB_THROW;					
						
						b_attackInAction = true;
						
						b_missAttack = true;
						
						b_authorizePlayMissAttack = true;
						
						b_authorizePlayVoiceAttack = true;
						
						b_attackTriggerModification = false;
						
						list_currrentAttacks.Add(info_attacks.attackInfo_grabForward);
						
						f_currentAttackVelocity = GetLastAttackInfo().f_attackDisplacementInX;
						
						i_currentGrabHits = 0;
						
						GetPlayerCapturedByMe().Throw();
						
						if(GetLastAttackInfo().b_forceVoice)
						{
							PlaySound(GetLastAttackInfo().list_voice);						
							b_authorizePlayVoiceAttack = false;
						}
					}
				}
			}
		}
		//Jump Ataque
		else if(b_inAir)
		{
			if(playerIn_input.PunchDown || playerIn_input.KickDown)
			{
				
				if(info_attacks.attackInfo_jumpAttack.b_attackEnabled)
				{
					enum_playerState = PLAYER_STATES.JUMP_ATTACK;
					
					b_attackInAction = true;
					
					b_missAttack = true;
					
					b_authorizePlayMissAttack = true;
					
					b_authorizePlayVoiceAttack = true;
					
					b_attackTriggerModification = false;
					
					list_currrentAttacks.Clear();
					list_directionInputs.Clear();
											
					list_currrentAttacks.Add(info_attacks.attackInfo_jumpAttack);
					
					if(GetLastAttackInfo().b_forceVoice)
					{
						PlaySound(GetLastAttackInfo().list_voice);						
						b_authorizePlayVoiceAttack = false;
					}
				}
			}
		}		
		//Blitz Attacks	
		else if(b_inRun)
		{
			if(playerIn_input.PunchDown || playerIn_input.KickDown)
			{
				if(!b_attackInAction && info_attacks.attackInfo_blitz.b_attackEnabled)
				{
					enum_playerState = PLAYER_STATES.ATTACK;
					
					b_attackInAction = true;
					
					b_missAttack = true;
					
					b_authorizePlayMissAttack = true;
					
					b_authorizePlayVoiceAttack = true;
					
					b_attackTriggerModification = false;
					
					list_currrentAttacks.Clear();
					list_directionInputs.Clear();
					
					list_currrentAttacks.Add(info_attacks.attackInfo_blitz);
					
					f_currentAttackVelocity = GetLastAttackInfo().f_attackDisplacementInX;
					
					if(GetLastAttackInfo().b_forceVoice)
					{
						PlaySound(GetLastAttackInfo().list_voice);						
						b_authorizePlayVoiceAttack = false;
					}
				}
			}
		}
		//Common attacks
		else if(playerIn_input.PunchDown)
		{
			// Tenta procurar um ataque de combo
			bool useCommonPunch = true;
			
			// Atacks Combos
			if(GetComboInAction() && GetNextComboAttackEnable())
			{
				useCommonPunch = true;
				
				if(AddNewAttackFromComboList(AttackInfo.ATTACK_TYPE.PUNCH))
				{
					enum_playerState = PLAYER_STATES.ATTACK;
					
					b_attackInAction = true;
					
					b_missAttack = true;
					
					b_authorizePlayMissAttack = true;
					
					b_authorizePlayVoiceAttack = true;
					
					b_hitConfirmationForCombo = false;
					
					b_attackTriggerModification = false;
					
					list_directionInputs.Clear();
					
					f_currentAttackVelocity = GetLastAttackInfo().f_attackDisplacementInX;
					
					if(GetLastAttackInfo().b_forceVoice)
					{
						PlaySound(GetLastAttackInfo().list_voice);						
						b_authorizePlayVoiceAttack = false;
					}
				}
			}
			
			// Commom Attacks
			if(useCommonPunch)
			{
				if(!b_attackInAction && info_attacks.attackInfo_commonPunch.b_attackEnabled)
				{
					enum_playerState = PLAYER_STATES.ATTACK;
					
					b_attackInAction = true;
					
					b_missAttack = true;
					
					b_authorizePlayMissAttack = true;
					
					b_authorizePlayVoiceAttack = true;
					
					b_attackTriggerModification = false;
					
					list_currrentAttacks.Clear();
					list_directionInputs.Clear();
					
					list_currrentAttacks.Add(info_attacks.attackInfo_commonPunch);
					
					f_currentAttackVelocity = GetLastAttackInfo().f_attackDisplacementInX;
					
					if(GetLastAttackInfo().b_forceVoice)
					{
						PlaySound(GetLastAttackInfo().list_voice);						
						b_authorizePlayVoiceAttack = false;
					}
				}
			}
		}
		else if(playerIn_input.KickDown)
		{
			bool useCommonKick = true;		
			// Atacks Combos
			
			if(GetComboInAction() && GetNextComboAttackEnable())
			{
				useCommonKick = false;
				
				// Verifica se ha uma combo valido na cadeia de ataque
				// Se houver um combo ele muda as variaveis 
				if(AddNewAttackFromComboList(AttackInfo.ATTACK_TYPE.KICK))
				{
					enum_playerState = PLAYER_STATES.ATTACK;
					
					b_attackTriggerModification = false;
					
					b_attackInAction = true;
					
					b_missAttack = true;
					
					b_authorizePlayMissAttack = true;
					
					b_authorizePlayVoiceAttack = true;
					
					b_hitConfirmationForCombo = false;
					
					list_directionInputs.Clear();
					
					f_currentAttackVelocity = GetLastAttackInfo().f_attackDisplacementInX;

					if(GetLastAttackInfo().b_forceVoice)
					{
						PlaySound(GetLastAttackInfo().list_voice);						
						b_authorizePlayVoiceAttack = false;
					}
				}
			}
			
			// Commom Attacks
			if(useCommonKick)
			{
				if(!b_attackInAction && info_attacks.attackInfo_commonKick.b_attackEnabled)
				{
					enum_playerState = PLAYER_STATES.ATTACK;
					
					b_attackInAction = true;
					
					b_missAttack = true;
					
					b_authorizePlayMissAttack = true;
					
					b_authorizePlayVoiceAttack = true;
					
					b_attackTriggerModification = false;
					
					list_currrentAttacks.Clear();
					list_directionInputs.Clear();
					
					list_currrentAttacks.Add(info_attacks.attackInfo_commonKick);
					
					f_currentAttackVelocity = GetLastAttackInfo().f_attackDisplacementInX;
					
					if(GetLastAttackInfo().b_forceVoice)
					{
						PlaySound(GetLastAttackInfo().list_voice);						
						b_authorizePlayVoiceAttack = false;
					}
				}
			}
		}
	}
		
	//Se houver um combo válido faz a modificação da cadeia de ataque caso contrário não faz nada e retorna false
	private bool AddNewAttackFromComboList(AttackInfo.ATTACK_TYPE attackType)
	{
		bool output = false;
		
		bool isValid = false;
		

		// So gera a cadeia com os combos desbloqueados, comparando a lista de ataques atual com o inicio de cada combo
		for(int i = 0; i < GetUnlockedCombos(); i++)
		{
			// so puxa combos q ele tem q desbloqueou
			if(i < info_attacks.combos_combos.list_combos.Count)
			{
				
				ComboList testCombo = info_attacks.combos_combos.list_combos[i];
							
				// Verifica se a lista de ataques atual é maior que a lista de comandos proposta
				if(testCombo.list_attacks.Count > list_currrentAttacks.Count)
				{
					isValid = true;
									
					int j = 0;
								
					// verifica se os dois sao igias ate chegar no final da lista
					for(j = 0; j < list_currrentAttacks.Count; j ++)
					{
						if(testCombo.list_attacks[j].enum_attackType != list_currrentAttacks[j].enum_attackType) 
						{
							isValid = false;
							break;
						}	
					}
					
					// Caso o proximo ataque seja o do tipo esperado ele verifica os comandos
					if(isValid && testCombo.list_attacks[j].enum_attackType == attackType)
					{
								
						isValid = true;
						
											
						// verifica os comandos independente do tamanho dos vetores, pois atualmente eu n limitei o vetor de commandos para n ser maior que o vetor de attack
						int attackDirectionCounts  = testCombo.list_attacks[j].list_directions.Count;
						
						// Mesmo que busque os últimos n elemntos pode acontecer do inputlist ser maior que as diretions e dai qnd buscar os ultimos elemntos n sera o q foi setado no combo
						int currentInputListCounts = list_directionInputs.Count;
						
						// se o attack ainda n tem os comando setados n precisa puxar as direction
						if(attackDirectionCounts > 0)
						{
							if(currentInputListCounts >= attackDirectionCounts)
							{
								for(int k = 0; k<attackDirectionCounts; k++)
								{
									if(list_directionInputs[currentInputListCounts-(1+k)] != testCombo.list_attacks[j].list_directions[attackDirectionCounts-(1+k)])
									{
										isValid = false;
										break;
									}
								}
							}
							else
							{
								isValid = false;
							}
						}
						
						
						if(!testCombo.list_attacks[j].b_attackEnabled)
						{
							isValid = false;
						}
						
						if(isValid)
						{				
							//modifica os dados para adicionar o ataque na lista de ataques da cadeia atual					
							list_currrentAttacks.Add(testCombo.list_attacks[j]);
							//Combo gerado com exito faz este true
							output = true;
							break;
						}
					}
				}
			}
		}
		
		return output;
	}
	
	/// <summary>
	/// Raises the unlocked combo count by one without passing the number of combos defined; with 3
	/// combos and 3 unlocked, it stays at 3.
	/// </summary>
	public void ComboLevelUp()
	{
		i_combosUnlocked++;
		
		if(i_combosUnlocked > info_attacks.combos_combos.list_combos.Count)
		{
			i_combosUnlocked = info_attacks.combos_combos.list_combos.Count;
		}
	}
		
	public void GrabTest()
	{
		if(GetPlayerCapturedByMe() != null)
		{
			if(GetPlayerCapturedByMe().GetPlayerWhoCapturedMe() != this)
			{
				// Jogador Capturado por ordem de grab perdeu o captured time a se
			}
		}
		else if(GetPlayerWhoCapturedMe() != null)
		{
			if(GetPlayerWhoCapturedMe().GetPlayerCapturedByMe() != this)
			{
				// Caso o jogador que te capturou tenha ordenido um capture em outro jogador sem querer ele te da release
			}
		}
	}
		
	/// <summary>
	/// The grab anchor is first read from the configured grab sprite, not the current frame,
	/// because the captive snaps to it at once inside CapturedByPlayer. GRAB_FIRST then lasts until
	/// its animation completes into GRAB.
	/// </summary>
	public void GrabPlayer(PlayerController capturedPlayer)
	{
		AdjustCapturesPivo(true,false);
		capturedPlayer.CapturedByPlayer(this);
		controller_playerCapturedByMe = capturedPlayer;
		f_currentTimeToBreakGrab = info_grab.f_timeToBreakGrab;
		enum_playerState = PLAYER_STATES.GRAB_FIRST;
	}
		
	/// <summary>
	/// The captive turns toward the grabber, drops stun, and leaves any grab it was in before the
	/// new captor is stored, because BreakGrab clears both references. Its floor y is then pinned
	/// to the grabber's floor, and it is snapped to the anchor right away.
	/// </summary>
	public void CapturedByPlayer(PlayerController playerWhoCapturedMe)
	{
		if(playerWhoCapturedMe.PlayerLookingToRight())
		{
			b_right = false;
		}
		else
		{
			b_right = true;
		}

		playerAnim_animation.CheckPlayerOrientation();
		
		f_stun = 0;
		BreakGrab(true);
		controller_playerWhoCapturedMe = playerWhoCapturedMe;
		enum_playerState = PLAYER_STATES.CAPTURED;
		b_attackInAction = false;

		b_damageMovement = false;
		b_inAir = false;
		b_inRun = false;

		if(b_lockedYReference)
		{
			base.transform.position = new Vector3(base.transform.position.x, f_lastYReference,base.transform.position.z);
		}
		else
		{
			// Forca o pulo a iniciar de um chao correto
			base.transform.position = new Vector3(base.transform.position.x, v3_groundReferencePosition.y,base.transform.position.z);
		}

		b_lockedYReference = true;
		
		//forca ele a usar a referencia do Y mesmo se o que controla for o jogador inimigo
		f_lastYReference = playerWhoCapturedMe.GetGroundReference().y;
		v3_groundReferencePosition.y = f_lastYReference;
		
		AdjustCapturesPivo(false,true);
		
		MoveCaptured();
	}
		
	/// <summary>
	/// A self-call also tells the partner, passing false so the partner does not call back. A
	/// grabber goes to GRAB_RELEASE and waits for that animation to end in IDLE; anyone else goes
	/// straight to IDLE. Both references, the y lock and the break counters are cleared either way.
	/// </summary>
	public void BreakGrab(bool selfCall)
	{
		if(selfCall)
		{
			if(GetAnyGrabState())
			{
				enum_playerState = PLAYER_STATES.GRAB_RELEASE;
				
				if(controller_playerCapturedByMe != null)
				{
					controller_playerCapturedByMe.BreakGrab(false);
				}
			}
			else
			{
				enum_playerState = PLAYER_STATES.IDLE;
				
				if(controller_playerWhoCapturedMe != null)
				{
					controller_playerWhoCapturedMe.BreakGrab(false);
				}			
			}
		}
		else
		{
			enum_playerState = PLAYER_STATES.IDLE;
		}
		
		b_attackInAction = false;
		
		b_lockedYReference = false; 
		
		controller_playerCapturedByMe = null;
		
		controller_playerWhoCapturedMe = null;
		
		f_currentTimeToBreakGrab = 0.0f;
		
		i_currentMovesToBreakCapture = 0;
	}
		
	/// <summary>
	/// CAPTURED_THROW still counts as a captured state; ReceiveHit restores the saved floor y when
	/// the thrown character is hit.
	/// </summary>
	public void Throw()
	{
		enum_playerState = PLAYER_STATES.CAPTURED_THROW;
	}

	/// <summary>
	/// Returns whether attack selection may run this frame. It returns false while GET_ITEM plays,
	/// and on the frame a punch press turns an authorized pickup into GET_ITEM. The authorization
	/// is used up when the pickup starts.
	/// </summary>
	private bool CatchItemProcessor()
	{
		if(playerIn_input == null) return true;
		
		if(GetPlayerState() == PLAYER_STATES.GET_ITEM)
		{
			b_authorizeCatchItem = false;
			
			// Bloqueia o movimento do ataque
			return false;
		}
		
		// Caso ego ainda n seja valido 
		if(!b_authorizeCatchItem)
		{
			return true;
		}
		
		//caso contrativo se o player nao esta atacando e n esta procurando item nem andanso
		if(GetPlayerState() != PLAYER_STATES.IDLE && GetPlayerState() != PLAYER_STATES.WALK)
		{	
			return true;
			
		}
		
		if(playerIn_input.PunchDown)
		{
			enum_playerState = PLAYER_STATES.GET_ITEM;
			
			b_authorizeCatchItem = false;
			
			// Bloqueia o processador de ataque
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Every call revokes the pickup authorization. An item already in use is ignored. Food heals
	/// up to the total, for example 80 of 100 life plus 30 vitality gives 100; points go to the
	/// stage info.
	/// </summary>
	public void CatchItem(ItemCollect item)
	{
		if(item == null)
		{
			return;
		}
				
		AuthorizeCatchItem(false);
		
		if(!item.GetItemInUse())
		{
			item_itemInAction = item;
			
			if(item.enum_itemType == ItemCollect.ITEM_TYPE.FOOD)
			{
				item.SetItemInUse(true);
				
				item.DestroyItem(0f);		
				
				PlaySound(info_audio.list_getFood);

				f_life += item.f_vitality;
				
				if(f_life > info_life.f_totalLife)
				{
					f_life = info_life.f_totalLife;
				}
			}
			else if(item.enum_itemType == ItemCollect.ITEM_TYPE.POINTS)
			{
				item.SetItemInUse(true);
								
				item.DestroyItem(0f);
				
				PlaySound(info_audio.list_getPoints);
				
				AddPoints(item.i_points);
			}
		}
	}
	
	/// <summary>
	/// Releases the held item so others can use it, and revokes the pickup authorization.
	/// </summary>
	public void DropItem()
	{
		if(item_itemInAction != null)
		{
			item_itemInAction.SetItemInUse(false);
		}			
		item_itemInAction = null;

		AuthorizeCatchItem(false);
	}
	
	public ItemCollect GetCurrentItem()
	{
		return item_itemInAction;
	}
	
	public void AuthorizeCatchItem(bool authorize)
	{
		b_authorizeCatchItem = authorize;
	}
	
	public bool GetAuthorizedCatchItem()
	{
		return b_authorizeCatchItem;
	}
	
	/// <summary>
	/// Death releases any grab, adds the killing hit's launch to the configured death launch, and
	/// starts the destroy countdown. The vertical death boost applies only when the character is
	/// grounded. Points go to the last attacker, and the special meter is lowered by one.
	/// </summary>
	private void Dead(float horizontalVelo, float horizontalMinVelo, float horizontalDrag, float horizontalMinDrag, float verticalVelo)
	{
		BreakGrab(true);
		enum_playerState = PLAYER_STATES.DEAD;
		f_stun = 0;
		float ajust = 0.0f;
				
		if(!b_inAir)
		{
			ajust += info_damage.f_verticalDeadVelocity;
		}
		
		DamageJump(info_damage.f_horizontalDeadVelocity + horizontalVelo, info_damage.f_horizontalDeadMinVelocity + horizontalMinVelo, info_damage.f_horizontalDeadDrag + horizontalDrag, info_damage.f_horizontalDeadMinDrag + horizontalMinDrag, ajust + verticalVelo);

		PlaySound(info_audio.list_death);
		
		f_currentTimeToDeadDestroy = info_damage.f_deadTimeToDestroy;
		
		if(GetBadPlayer() != null)
			GetBadPlayer().AddPoints(i_deathPoints);
		
		if(info_myPlayerStageInfo != null)
		{
			info_myPlayerStageInfo.DecrementSpecial(1f);
		}
	}
	
	public void AddPoints(int points)
	{
		if(info_myPlayerStageInfo != null)
		{
			info_myPlayerStageInfo.AddPoints(points);
		}
	}
	
	/// <summary>
	/// Reads the grabAnchor and capturedAnchor custom colliders from the current sprite frame,
	/// scales them, and mirrors x around the flip base with a negated angle when facing left. The
	/// force flags read the same colliders from named sprite definitions, which gives a correct
	/// anchor before the grab pose is on screen.
	/// </summary>
	private void AdjustCapturesPivo(bool forceAdjustGrab, bool forceAdjustCaptured)
	{				
		if(playerAnim_animation == null) return;
		if(playerAnim_animation.GetAnimator() == null) return;
		if(playerAnim_animation.GetPlayerSprite() == null) return;
				
		// Verifica se tem o collider e roda se tiver como true	
		foreach(tk2dSpriteColliderDefinition def in playerAnim_animation.GetPlayerSprite().CurrentSprite.customColliders)
		{
			if(def.name == "grabAnchor")
			{
				// Adjust size
				Vector3 scaleFactor = playerAnim_animation.GetScaleFactorFromPlayer();
				
				float xOri = def.origin.x * scaleFactor.x;
				
				float angle = def.angle;
 
				if(!PlayerLookingToRight())
				{
					xOri = playerAnim_animation.GetFlipXBase() - xOri;
					angle = -angle;
				}
						
				Vector3 position = new Vector3(xOri, def.origin.y * scaleFactor.y, def.origin.z * scaleFactor.z);
				
				info_grab.v3_grabAnchorPosition = position;
				
				info_grab.quat_grabAnchorRotation = Quaternion.Euler(0.0f,0.0f,angle);				
			}

			if(def.name == "capturedAnchor")
			{
				// Adjust size
				Vector3 scaleFactor = playerAnim_animation.GetScaleFactorFromPlayer();
				
				float xOri = def.origin.x * scaleFactor.x;
				
				float angle = def.angle;
				
				if(!PlayerLookingToRight())
				{
					xOri = playerAnim_animation.GetFlipXBase() - xOri;
					angle = -angle;
				}
				
				Vector3 position = new Vector3(xOri, def.origin.y * scaleFactor.y, def.origin.z * scaleFactor.z);
				
				info_grab.v3_capturedAnchorPosition = position;
				
				info_grab.quat_capturedAnchorRotation = Quaternion.Euler(0.0f,0.0f,angle);
			}
		}
	    	   
		//Verifica de maneira forcada o lugar da mão do player caso esteja habilitado
		if(forceAdjustGrab){
			tk2dSpriteDefinition def = playerAnim_animation.GetSpriteDefinition(info_grab.str_grabPositionSpriteNameInCollection);
			if(def != null)
			{ 		
				foreach(tk2dSpriteColliderDefinition adef in def.customColliders)
				{ 		
					if(adef.name == "grabAnchor")
					{
						// Adjust size
						Vector3 scaleFactor = playerAnim_animation.GetScaleFactorFromPlayer();
						
						float xOri = adef.origin.x * scaleFactor.x;
						
						float angle = adef.angle;
						
						if(!PlayerLookingToRight())
						{
							xOri = playerAnim_animation.GetFlipXBase() - xOri;
							angle = -angle;
						}
						
						
						Vector3 position = new Vector3(xOri, adef.origin.y * scaleFactor.y, adef.origin.z * scaleFactor.z);
						
						info_grab.v3_grabAnchorPosition = position;
						
						info_grab.quat_grabAnchorRotation = Quaternion.Euler(0.0f,0.0f,angle);
						
						break;	
					}
				}
			}
		}
		
		//Verifica de maneira forcada o lugar do player capturado caso esteja habilitado
		if(forceAdjustCaptured){
			tk2dSpriteDefinition def = playerAnim_animation.GetSpriteDefinition(info_grab.str_capturedPositionSpriteNameInCollection);
			if(def != null)
			{ 		
				foreach(tk2dSpriteColliderDefinition adef in def.customColliders)
				{ 		
					if(adef.name == "capturedAnchor")
					{
						// Adjust size
						Vector3 scaleFactor = playerAnim_animation.GetScaleFactorFromPlayer();
						
						float xOri = adef.origin.x * scaleFactor.x;
						
						float angle = adef.angle;
						
						if(!PlayerLookingToRight())
						{
							xOri = playerAnim_animation.GetFlipXBase() - xOri;
							angle = -angle;
						}
						
						
						Vector3 position = new Vector3(xOri, adef.origin.y * scaleFactor.y, adef.origin.z * scaleFactor.z);
						
						info_grab.v3_capturedAnchorPosition = position;
						
						info_grab.quat_capturedAnchorRotation = Quaternion.Euler(0.0f,0.0f,angle);
						
						break;	
					}
				}
			}
		}		
	}
	
	/// <summary>
	/// Rebuilds the hitboxes when the animation shows a new frame. Each custom collider on the
	/// frame is matched by name to a collider type and fills the first unused pooled collider of
	/// that type with its position, size and angle. Definitions without a free pooled collider are
	/// skipped, and pooled colliders left unused are disabled and zero-sized.
	/// </summary>
	private void AdjustColliders()
	{
		if(playerAnim_animation == null) return;
		if(playerAnim_animation.GetAnimator() == null) return;
		if(playerAnim_animation.GetPlayerSprite() == null) return;
		// Stops when the frame index is outside the current clip.
		if(playerAnim_animation.GetAnimator().CurrentFrame < 0 || playerAnim_animation.GetAnimator().CurrentFrame >= playerAnim_animation.GetAnimator().CurrentClip.frames.Length) return;
		
		// The same frame as last time means the colliders are already set up.
		if(sprAnimFrame_lastFrame == playerAnim_animation.GetAnimator().CurrentClip.GetFrame(playerAnim_animation.GetAnimator().CurrentFrame)) return;
		
		sprAnimFrame_lastFrame = playerAnim_animation.GetAnimator().CurrentClip.GetFrame(playerAnim_animation.GetAnimator().CurrentFrame);
		
		foreach(PlayerColliderInfo collider in list_colliders)
		{
			collider.InUse = false;
		}
		
		// Verifica se tem o collider e roda se tiver como true	
		// Adjust Collider
		Vector3 scaleFactor = playerAnim_animation.GetScaleFactorFromPlayer();
				
		foreach(tk2dSpriteColliderDefinition def in playerAnim_animation.GetPlayerSprite().CurrentSprite.customColliders)
		{
			switch(def.name)
			{
			case("body"):
				
				foreach(PlayerColliderInfo collider in list_colliders)
				{
					if(!collider.InUse)
					{
						if(collider.enum_colliderType == PlayerColliderInfo.COLLIDER_TYPE.BODY){
							
							collider.gameObject.SetActive(true);
							
							collider.InUse = true;
							
							// Adjust size
							float xOri = def.origin.x * scaleFactor.x;
							
							float angle = def.angle;
							
							if(!PlayerLookingToRight())
							{
								xOri = playerAnim_animation.GetFlipXBase() - xOri;
								angle = -angle;
							}
							
							// For sprites drawn facing left, the angle is negated a second time,
							// so a left-drawn sprite turned left keeps its original angle.
							if(!playerAnim_animation.b_startLookingRight)
							{
								angle = -angle;
							}
							
							Vector3 position = new Vector3(xOri, def.origin.y * scaleFactor.y, def.origin.z * scaleFactor.z);
							
							collider.gameObject.transform.localPosition = position;
							collider.collider_boxCollider.size = new Vector3(def.Size.x * scaleFactor.x, def.Size.y * scaleFactor.y, def.Size.z * scaleFactor.z);
							collider.gameObject.transform.rotation = Quaternion.Euler(0.0f,0.0f,angle);
							
							break;
						}	
					}
				}	
				
				break;
			case("hit"):
				
				foreach(PlayerColliderInfo collider in list_colliders)
				{
					if(!collider.InUse)
					{
						if(collider.enum_colliderType == PlayerColliderInfo.COLLIDER_TYPE.ALL_HIT){
							
							collider.gameObject.SetActive(true);
							
							collider.InUse = true;
							
							float xOri = def.origin.x * scaleFactor.x;
							
							float angle = def.angle;
							
							if(!PlayerLookingToRight())
							{
								xOri = playerAnim_animation.GetFlipXBase() - xOri;
								angle = -angle;
							}
							
							if(!playerAnim_animation.b_startLookingRight)
							{
								angle = -angle;
							}
							
							Vector3 position = new Vector3(xOri, def.origin.y * scaleFactor.y, def.origin.z * scaleFactor.z);			
							collider.gameObject.transform.localPosition = position;
							
							collider.collider_boxCollider.size = new Vector3(def.Size.x * scaleFactor.x, def.Size.y * scaleFactor.y, def.Size.z * scaleFactor.z);
							
							collider.gameObject.transform.rotation = Quaternion.Euler(0.0f,0.0f,angle);
							
							break;
						}
					}
				}	
				
				break;			
			case("player_hit"):
								
				foreach(PlayerColliderInfo collider in list_colliders)
				{
					if(!collider.InUse)
					{
						if(collider.enum_colliderType == PlayerColliderInfo.COLLIDER_TYPE.PLAYER_HIT){
							
							collider.gameObject.SetActive(true);
							
							collider.InUse = true;
							
							// Adjust size
							float xOri = def.origin.x * scaleFactor.x;
							
							float angle = def.angle;
							
							if(!PlayerLookingToRight())
							{
								xOri = playerAnim_animation.GetFlipXBase() - xOri;
								angle = -angle;
							}
							
							if(!playerAnim_animation.b_startLookingRight)
							{
								angle = -angle;
							}
							
							Vector3 position = new Vector3(xOri, def.origin.y * scaleFactor.y, def.origin.z * scaleFactor.z);
							
							collider.gameObject.transform.localPosition = position;
							collider.collider_boxCollider.size = new Vector3(def.Size.x * scaleFactor.x, def.Size.y * scaleFactor.y, def.Size.z * scaleFactor.z);
							collider.gameObject.transform.rotation = Quaternion.Euler(0.0f,0.0f,angle);

							break;
						}
					}
				}	
				
				break;
			case("enemy_hit"):
				
				foreach(PlayerColliderInfo collider in list_colliders)
				{
					if(!collider.InUse)
					{ 		
						if(collider.enum_colliderType == PlayerColliderInfo.COLLIDER_TYPE.ENEMY_HIT){
							
							collider.gameObject.SetActive(true);
							
							collider.InUse = true;
							
							float xOri = def.origin.x * scaleFactor.x;
							
							float angle = def.angle;
							
							if(!PlayerLookingToRight())
							{
								xOri = playerAnim_animation.GetFlipXBase() - xOri;
								angle = -angle;
							}
							
							if(!playerAnim_animation.b_startLookingRight)
							{
								angle = -angle;
							}
							
							Vector3 position = new Vector3(xOri, def.origin.y * scaleFactor.y, def.origin.z * scaleFactor.z);
							
							collider.gameObject.transform.localPosition = position;
							collider.collider_boxCollider.size = new Vector3(def.Size.x * scaleFactor.x, def.Size.y * scaleFactor.y, def.Size.z * scaleFactor.z);
							collider.gameObject.transform.rotation = Quaternion.Euler(0.0f,0.0f,angle);
							
							break;
						}
					}
				}	
				
				break;
			case("capture_area"):
				
				foreach(PlayerColliderInfo collider in list_colliders)
				{
					if(!collider.InUse)
					{
						if(collider.enum_colliderType == PlayerColliderInfo.COLLIDER_TYPE.CAPTURE_AREA){ 		
							
							collider.gameObject.SetActive(true);
							
							collider.InUse = true;
							
							// Adjust size
							float xOri = def.origin.x * scaleFactor.x;
							
							float angle = def.angle;
							
							if(!PlayerLookingToRight())
							{
								xOri = playerAnim_animation.GetFlipXBase() - xOri;
								angle = -angle;
							}
							
							if(!playerAnim_animation.b_startLookingRight)
							{
								angle = -angle;
							}
							
							Vector3 position = new Vector3(xOri, def.origin.y * scaleFactor.y, def.origin.z * scaleFactor.z);
							
							collider.gameObject.transform.localPosition = position;
							collider.collider_boxCollider.size = new Vector3(def.Size.x * scaleFactor.x, def.Size.y * scaleFactor.y, def.Size.z * scaleFactor.z);
							collider.gameObject.transform.rotation = Quaternion.Euler(0.0f,0.0f,angle);

							break;
						}
					}
				}	
				
				break;				
			case("capture_hand"):
				
				foreach(PlayerColliderInfo collider in list_colliders)
				{
					if(!collider.InUse)
					{
						if(collider.enum_colliderType == PlayerColliderInfo.COLLIDER_TYPE.CAPTURE_HAND){
							
							collider.gameObject.SetActive(true);
							
							collider.InUse = true;
							
							// Adjust size
							float xOri = def.origin.x * scaleFactor.x;
							
							float angle = def.angle;
							
							if(!PlayerLookingToRight())
							{
								xOri = playerAnim_animation.GetFlipXBase() - xOri;
								angle = -angle;
							}
							
							if(!playerAnim_animation.b_startLookingRight)
							{
								angle = -angle;
							}
							
							Vector3 position = new Vector3(xOri, def.origin.y * scaleFactor.y, def.origin.z * scaleFactor.z);
							
							collider.gameObject.transform.localPosition = position;
							collider.collider_boxCollider.size = new Vector3(def.Size.x * scaleFactor.x, def.Size.y * scaleFactor.y, def.Size.z * scaleFactor.z);
							collider.gameObject.transform.rotation = Quaternion.Euler(0.0f,0.0f,angle);

							break;
						}
					}
				}	
				
				break;		
			case("capture_hit"):
				
				foreach(PlayerColliderInfo collider in list_colliders)
				{
					if(!collider.InUse)
					{
						if(collider.enum_colliderType == PlayerColliderInfo.COLLIDER_TYPE.CAPTURE_HIT){
							
							collider.gameObject.SetActive(true);
							
							collider.InUse = true;
							// Adjust size
							float xOri = def.origin.x * scaleFactor.x;
							
							float angle = def.angle;
							
							if(!PlayerLookingToRight())
							{
								xOri = playerAnim_animation.GetFlipXBase() - xOri;
								angle = -angle;
							}
							
							if(!playerAnim_animation.b_startLookingRight)
							{
								angle = -angle;
							}
							
							Vector3 position = new Vector3(xOri, def.origin.y * scaleFactor.y, def.origin.z * scaleFactor.z);
							
							collider.gameObject.transform.localPosition = position;
							collider.collider_boxCollider.size = new Vector3(def.Size.x * scaleFactor.x, def.Size.y * scaleFactor.y, def.Size.z * scaleFactor.z);
							collider.gameObject.transform.rotation = Quaternion.Euler(0.0f,0.0f,angle);
							
							break;
						}
					}
				}	
				
				break;							
			case("foot"):
									
				foreach(PlayerColliderInfo collider in list_colliders)
				{
					if(!collider.InUse)
					{
						if(collider.enum_colliderType == PlayerColliderInfo.COLLIDER_TYPE.FOOT){
							
							collider.gameObject.SetActive(true);
							
							collider.InUse = true;
							
							// Adjust size
							float xOri = def.origin.x * scaleFactor.x;
							
							float angle = def.angle;
							
							if(!PlayerLookingToRight())
							{
								xOri = playerAnim_animation.GetFlipXBase() - xOri;
								angle = -angle;
							}
							
							if(!playerAnim_animation.b_startLookingRight)
							{
								angle = -angle;
							}
							
							Vector3 position = new Vector3(xOri, def.origin.y * scaleFactor.y, def.origin.z * scaleFactor.z);
							
							collider.gameObject.transform.localPosition = position;
							collider.collider_boxCollider.size = new Vector3(def.Size.x * scaleFactor.x, def.Size.y * scaleFactor.y, def.Size.z * scaleFactor.z);
							collider.gameObject.transform.rotation = Quaternion.Euler(0.0f,0.0f,angle);
							
							break;
						}
					}
				}	
				
				break;			
			case("item_hand"):
										
				foreach(PlayerColliderInfo collider in list_colliders)
				{
					if(!collider.InUse)
					{
						if(collider.enum_colliderType == PlayerColliderInfo.COLLIDER_TYPE.ITEM_HAND){
							
							collider.gameObject.SetActive(true);
							
							collider.InUse = true;
							
							// Adjust size
							float xOri = def.origin.x * scaleFactor.x;
							
							float angle = def.angle;
							
							if(!PlayerLookingToRight())
							{
								xOri = playerAnim_animation.GetFlipXBase() - xOri;
								angle = -angle;
							}
							
							if(!playerAnim_animation.b_startLookingRight)
							{
								angle = -angle;
							}
							
							Vector3 position = new Vector3(xOri, def.origin.y * scaleFactor.y, def.origin.z * scaleFactor.z);
							
							collider.gameObject.transform.localPosition = position;
							collider.collider_boxCollider.size = new Vector3(def.Size.x * scaleFactor.x, def.Size.y * scaleFactor.y, def.Size.z * scaleFactor.z);
							collider.gameObject.transform.rotation = Quaternion.Euler(0.0f,0.0f,angle);
							
							break;
						}
					}
				}	
				
				break;						
				
			}
		}
		
		// Disabling and zero-sizing unused colliders keeps hitboxes from an earlier frame from
		// lingering.
		foreach(PlayerColliderInfo collider in list_colliders)
		{
			if(!collider.InUse)
			{
				collider.gameObject.SetActive(false);
				collider.collider_boxCollider.size = Vector3.zero;
				collider.collider_boxCollider.center = Vector3.zero;
			}
		}
	}
		
	/// <summary>
	/// Turns the specialSphere and hit_sprite collider origins of the current frame into world
	/// positions. The sphere is shown and played only during special states and only while the
	/// frame defines it; otherwise it is paused, hidden and moved. The hit_sprite origin becomes
	/// the position used for hit sprites.
	/// </summary>
	private void AdjustRandomPivos()
	{
		
		if(playerAnim_animation == null) return;
		if(playerAnim_animation.GetAnimator() == null) return;
		if(playerAnim_animation.GetPlayerSprite() == null) return;
		
		bool specialSphereAtivo = false;
		Vector3 specialSpherePosition = Vector3.zero;
		
		// Verifica se tem o collider e roda se tiver como true	
		foreach(tk2dSpriteColliderDefinition def in playerAnim_animation.GetPlayerSprite().CurrentSprite.customColliders)
		{
			Vector3 scaleFactor = playerAnim_animation.GetScaleFactorFromPlayer();
			
			if(def.name == "specialSphere")
			{
				specialSphereAtivo = true;
				specialSpherePosition = def.origin;
				specialSpherePosition.x *= scaleFactor.x;
				
				if(!PlayerLookingToRight())
				{				
					specialSpherePosition.x = playerAnim_animation.GetFlipXBase() - specialSpherePosition.x;
				}
				
				specialSpherePosition.x += base.transform.position.x;
				specialSpherePosition.y += base.transform.position.y;
				specialSpherePosition.z += base.transform.position.z;	
			}
			else if(def.name == "hit_sprite")
			{
				specialSpherePosition = def.origin;
				specialSpherePosition.x *= scaleFactor.x;
				
				if(!PlayerLookingToRight())
				{				
					// Hit sprite positions mirror by negating x rather than by using the flip
					// base.
					specialSpherePosition.x = -specialSpherePosition.x;
				}
				
				specialSpherePosition.x += base.transform.position.x;
				specialSpherePosition.y += base.transform.position.y;
				specialSpherePosition.z += base.transform.position.z;		
				
				v3_hitShowPosition = specialSpherePosition;
			}
		}
		
		if(playerAnim_animation.GetSpecialSphere() != null)
		{
			// Mostra a esfera de especial
			if(GetPlayerState() == PLAYER_STATES.SPECIAL_ATTACK_END || GetPlayerState() == PLAYER_STATES.SPECIAL_ATTACK_START || GetPlayerState() == PLAYER_STATES.SPECIAL_ATTACK_IN_ACTION)
			{
				// Caso ele não tenha encontrado nenhum special sphere ele desativa a sphere e retira ela da pos
				if(!specialSphereAtivo)
				{
					if(playerAnim_animation.GetSpecialSphere().gameObject.activeSelf)
					{
						playerAnim_animation.GetSpecialSphere().Pause();
						playerAnim_animation.GetSpecialSphere().gameObject.SetActive(false);
						playerAnim_animation.GetSpecialSphere().transform.position = specialSpherePosition;
					}
				}
				else
				{
					playerAnim_animation.GetSpecialSphere().gameObject.SetActive(true);
					playerAnim_animation.GetSpecialSphere().transform.position = specialSpherePosition;
					
					if(playerAnim_animation.GetSpecialSphere().Paused)
					{
						playerAnim_animation.GetSpecialSphere().Play();
					}
				}
			}
			else
			{
				if(playerAnim_animation.GetSpecialSphere().gameObject.activeSelf)
				{
					playerAnim_animation.GetSpecialSphere().Pause();
					
					playerAnim_animation.GetSpecialSphere().gameObject.SetActive(false);
					
					playerAnim_animation.GetSpecialSphere().transform.position = specialSpherePosition;
				}
			}
		}
	}
		
	/// <summary>
	/// Called when the special's start animation completes. Moves to the active phase and asks the
	/// stage to play its special sequence, passing true only when the character name equals the
	/// single literal tested. The voice plays here only if it was not already forced when the
	/// special started.
	/// </summary>
	public void MakeSpecialAttack()
	{

		enum_playerState = PLAYER_STATES.SPECIAL_ATTACK_IN_ACTION;		

		bool b_isRapoza = false;
		
		if(GetPlayerName() == "Izzy")
		{	
			b_isRapoza = true;
		}
		
		StageController.Instance().PlaySpecial(b_isRapoza);
		
		if(!GetLastAttackInfo().b_forceVoice)
		{
			PlaySound(GetLastAttackInfo().list_voice);
		}
		
	}
	
	/// <summary>
	/// Ends the special from outside. The END state is set only when the active attack is the
	/// special; the attack lock is released in every case.
	/// </summary>
	public void EndSpecialAttack()
	{
		b_attackInAction = false;
		
		if(GetLastAttackInfo() != null)
		{
			if(GetLastAttackInfo().enum_attackType == AttackInfo.ATTACK_TYPE.SPECIAL)
			{
				enum_playerState = PLAYER_STATES.SPECIAL_ATTACK_END;
			}
		}
	}
		
	/// <summary>
	/// Chooses the free-movement state. Locked states, running attacks, recovery, grabs and
	/// captures return at once; otherwise the precedence is block, then air, then any velocity (RUN
	/// while running), then IDLE.
	/// </summary>
	public void UpdateState()
	{
		if(	GetPlayerState() == PLAYER_STATES.DEAD || GetPlayerState() == PLAYER_STATES.STUN || GetPlayerState() == PLAYER_STATES.RECEIVE_DAMAGE || GetPlayerState() == PLAYER_STATES.JUMP_ATTACK || GetPlayerState() == PLAYER_STATES.RECOVERY || GetPlayerState() == PLAYER_STATES.GET_ITEM || b_attackInAction || b_groundRecovery || GetAnyCapturedState() || GetAnyGrabState())
		{
			return;
		}
		
		if(b_block)
		{
			enum_playerState = PLAYER_STATES.BLOCK;
		}
		else if(b_inAir)
		{
			enum_playerState = PLAYER_STATES.JUMP;
		}
		else if(v3_currentVelocity.x != 0 || v3_currentVelocity.y != 0)
		{
			enum_playerState = PLAYER_STATES.WALK;
			
			if(b_inRun)
			{
				enum_playerState = PLAYER_STATES.RUN;
			}
		}
		else if(b_disableWalkTestMovimentation)
		{
			if(GetPlayerState() != PLAYER_STATES.WALK && GetPlayerState() != PLAYER_STATES.RUN)
			{
				enum_playerState = PLAYER_STATES.IDLE;
			}
		}
		else
		{
			enum_playerState = PLAYER_STATES.IDLE;
		}
	}
		
	/// <summary>
	/// Applies an incoming hit. Invincibility, stun and recovery ignore it unless forced. A block
	/// facing the attacker turns it into pushback; otherwise life and stun drop and one outcome is
	/// chosen in order: death, forced stun, stun threshold reached, hit while held, or plain
	/// damage. Stun example: a limit of 100, 70 stored and a hit worth 40 reach 110, so the
	/// character is stunned and the stun resets to 0.
	/// </summary>
	public void ReceiveHit(AttackInfo receivedAttackInfo, Vector3 damageOrigin, PlayerController hitMe, bool b_forceHitSuccess = false)
	{
		// impede que o player melta o pula ao receber o hit
		b_prepareJump = false;
		b_groundRecovery = false;
		
		if(f_currentInvincibilityTime > 0.0f || enum_playerState == PLAYER_STATES.STUN || enum_playerState == PLAYER_STATES.RECOVERY)
		{
			if(!b_forceHitSuccess)
			{
				return;	
			}
		}
			
		i_damageCount ++;
		controller_hitMe = hitMe;
		
		bool hitOnTheRight = false;
		
		// hitOnTheRight is true when the origin is at or left of the character, so the block test
		// below pairs it with facing left.
		if(damageOrigin.x - base.transform.position.x > 0.0f)
		{
			hitOnTheRight = false;
		}
		else
		{
			hitOnTheRight = true;	
		}
		
		//Blocking test
		bool succesfullBlock = false;
		if(GetPlayerState() == PLAYER_STATES.BLOCK && !b_forceHitSuccess)
		{
			if(hitOnTheRight && !PlayerLookingToRight())
			{
				succesfullBlock = true;
			}
			else if(!hitOnTheRight && PlayerLookingToRight())
			{
				succesfullBlock = true;
			}
		}
				
		b_groundRecovery = false;
		b_inRun = false;
		b_attackInAction = false;
		
		//reset de combo
		b_hitConfirmationForCombo = false;

		f_currentAttackVelocity = 0.0f;
		f_currentTimeToClearHits = 0.0f;
		f_currentTimeToDisableCombo = 0.0f;
		f_currentTimeToEnableNextComboAttack = 0.0f;
		
		list_currrentAttacks.Clear();  
		list_directionInputs.Clear();
		
		// Blockin Shake effect
		if(succesfullBlock)
		{
			// Blocked pushback: the attack's launch values scaled by the block factors, applied at
			// once through MoveProcessor outside the normal frame order.
			f_currentJumpFactor = receivedAttackInfo.f_enemyVerticalVelocityFromReceivedDamage * info_damage.f_blockVerticalFactor;
			v3_currentVelocity.y = 0.0f;
			
			f_currentHorizontalVelocityFromBlockedHit = receivedAttackInfo.f_enemyHorizontalVelocityFromReceivedDamage * info_damage.f_blockHorizontalFactor;
			f_currentHorizontalMinVelocityFromBlockedHit = receivedAttackInfo.f_enemyHorizontalMinVelocityFromReceivedDamage * info_damage.f_blockHorizontalFactor;
			f_currentHorizontalDragFromBlockedHit = receivedAttackInfo.f_enemyHorizontalDragFromReceivedDamage * info_damage.f_blockHorizontalFactor;
			f_currentHorizontalMinDragFromBlockedHit = receivedAttackInfo.f_enemyHorizontalMinDragFromReceivedDamage * info_damage.f_blockHorizontalFactor;
			
			// Forca o pulo a iniciar de um chao correto
			if(!b_inAir)
			{
				v3_groundReferencePosition = base.transform.position;
			}
			
			b_inAir = true;	
			
			MoveProcessor();
		}
		else
		{
			//Damage and stun player

			b_shakeCamInNextGroundTouch = receivedAttackInfo.b_shakeCam;
			
			f_life -= receivedAttackInfo.f_damage;
			f_stun += receivedAttackInfo.f_stun;
			
			// A hit in the air, except during damage or a hold, fills the stun gauge, so air hits
			// always knock the character down.
			if(b_inAir && GetPlayerState() != PLAYER_STATES.RECEIVE_DAMAGE && GetPlayerState() != PLAYER_STATES.CAPTURED && GetPlayerState() != PLAYER_STATES.CAPTURED_HIT)
			{
				f_stun = info_life.f_totalStunSupported;
			}
			
			b_receiveDamage = true;
			DropItem();
			PlaySound(info_audio.list_receiveHit);
			
			// Faz o player virar na direção de quem bateu nele
			if(GetPlayerState() == PLAYER_STATES.CAPTURED || GetPlayerState() == PLAYER_STATES.CAPTURED_HIT)
			{
				// Caso ele esteja capturado o olhar fica fixo no que capturou
				if(GetPlayerWhoCapturedMe() != null)
				{
					if(GetPlayerWhoCapturedMe().PlayerLookingToRight())
					{
						b_right = false;
					}
					else
					{
						b_right = true;
					}
				}
			}
			else
			{
				// Turns the character toward the side the hit came from.
				b_right = !hitOnTheRight;
			}

			// Caso esteja sendo lançado devolve o Y salvo						
			if(GetPlayerState() == PLAYER_STATES.CAPTURED_THROW)
			{
				base.transform.position = new Vector3(base.transform.position.x, f_lastYReference,base.transform.position.z);
				b_lockedYReference = false;
			}				

			float ajust = 0.0f;		
			
			//Player is dead
			if(f_life <= 0.0f)
			{
				Dead(receivedAttackInfo.f_enemyHorizontalVelocityFromReceivedDamage, receivedAttackInfo.f_enemyHorizontalMinVelocityFromReceivedDamage, receivedAttackInfo.f_enemyHorizontalDragFromReceivedDamage, receivedAttackInfo.f_enemyHorizontalMinDragFromReceivedDamage, receivedAttackInfo.f_enemyVerticalVelocityFromReceivedDamage);
			}
			else if(receivedAttackInfo.b_forceStun)
			{
				BreakGrab(true);
				enum_playerState = PLAYER_STATES.STUN;
				f_currentTimeToRecoveryFromStun = info_damage.f_timeToRecoveryFromStun;
				f_stun = 0;
				f_currentTimeToRecoveryFromDamage = 0.0f;
				f_currentJumpFactor = 0.0f;
				
				v3_currentVelocity.y = 0.0f;
				
				ajust += receivedAttackInfo.f_enemyVerticalVelocityFromReceivedDamage;

				DamageJump(receivedAttackInfo.f_enemyHorizontalVelocityFromReceivedDamage, receivedAttackInfo.f_enemyHorizontalMinVelocityFromReceivedDamage, receivedAttackInfo.f_enemyHorizontalDragFromReceivedDamage, receivedAttackInfo.f_enemyHorizontalMinDragFromReceivedDamage, ajust);				
			}
			else if(f_stun >= info_life.f_totalStunSupported)
			{
				BreakGrab(true);
				enum_playerState = PLAYER_STATES.STUN;
				f_currentTimeToRecoveryFromStun = info_damage.f_timeToRecoveryFromStun;
				f_stun = 0;
				f_currentTimeToRecoveryFromDamage = 0.0f;
				f_currentJumpFactor = 0.0f;
				
				v3_currentVelocity.y = 0.0f;
				ajust += info_damage.f_defaultVerticalStunVelocity;
				DamageJump(info_damage.f_defaultHorizontalStunVelocity, info_damage.f_defaultHorizontalStunMinVelocity, info_damage.f_defaultHorizontalStunDrag, info_damage.f_defaultHorizontalStunMinDrag, ajust);	
				
			}
			else if(GetPlayerState() == PLAYER_STATES.CAPTURED || GetPlayerState() == PLAYER_STATES.CAPTURED_HIT)
			{
				enum_playerState = PLAYER_STATES.CAPTURED_HIT;
				
				f_currentJumpFactor = 0.0f;
				
				v3_currentVelocity.y = 0.0f;
				ajust += receivedAttackInfo.f_enemyVerticalVelocityFromReceivedDamage;
				DamageJump(receivedAttackInfo.f_enemyHorizontalVelocityFromReceivedDamage, receivedAttackInfo.f_enemyHorizontalMinVelocityFromReceivedDamage, receivedAttackInfo.f_enemyHorizontalDragFromReceivedDamage, receivedAttackInfo.f_enemyHorizontalMinDragFromReceivedDamage, ajust);
			}
			else
			{
				BreakGrab(true);
				enum_playerState = PLAYER_STATES.RECEIVE_DAMAGE;
				f_currentTimeToRecoveryFromDamage = info_damage.f_timeToRecoveryFromDamage;
				
				playerAnim_animation.RandomizeReceiveDamageAnimation();
				
				f_currentJumpFactor = 0.0f;
				v3_currentVelocity.y = 0.0f;
				
				ajust += receivedAttackInfo.f_enemyVerticalVelocityFromReceivedDamage;

				DamageJump(receivedAttackInfo.f_enemyHorizontalVelocityFromReceivedDamage, receivedAttackInfo.f_enemyHorizontalMinVelocityFromReceivedDamage, receivedAttackInfo.f_enemyHorizontalDragFromReceivedDamage, receivedAttackInfo.f_enemyHorizontalMinDragFromReceivedDamage, ajust);
				
			}
		}
	}
	
	/// <summary>
	/// Shows one randomly chosen sprite id from 0 to 2 at the given position and sorting order. It
	/// unparents the sprite so it stays put while the character moves, then hides it and parents it
	/// back after f_hitSpriteTime seconds.
	/// </summary>
	IEnumerator ShowHit(tk2dSprite hit, Vector3 position, int layer)
	{
		if(hit == null)
		{
			yield break;			
		}
				
		int spritID = UnityEngine.Random.Range(0,3);
		
		// Show Damage On Enemy
		hit.gameObject.SetActive(true);
		
		hit.gameObject.transform.position = position;
		
		hit.gameObject.transform.parent = null;
		
		hit.SetSprite(spritID);
		
		hit.SortingOrder = layer;
		
		yield return new WaitForSeconds(f_hitSpriteTime);

		hit.gameObject.SetActive(false);

		hit.gameObject.transform.parent = base.transform;
	}
		
	// Conta os Hits corretamente para combos etc
	public void ConfirmHit(PlayerController iHit)
	{
		//Usar enum para mostrar as hitted description
		bool acheiO = false;
		
		int sortingOreder = playerAnim_animation.GetPlayerSprite().SortingOrder + 1;
		
		if(iHit != null)
		{
			int iHit_sortingOreder = iHit.playerAnim_animation.GetPlayerSprite().SortingOrder + 1;
			
			// Show Damage On Enemy
			if(iHit_sortingOreder > sortingOreder)
			{
				sortingOreder = iHit_sortingOreder;	
			}
		}
		
		foreach(tk2dSprite hit in list_hitSprites)
		{
			if(!hit.gameObject.activeSelf)
			{
				StartCoroutine(ShowHit(hit, v3_hitShowPosition, sortingOreder));
				
				acheiO = true;	
				
				break;
			}
		}
		
		// When every hit sprite is busy, the first one is restarted at the new position.
		if(!acheiO)
		{
			if(list_hitSprites.Count > 0)
			{				
				StartCoroutine(ShowHit(list_hitSprites[0], v3_hitShowPosition, sortingOreder));

			}
		}
		
		controller_iHit = iHit;
		
		b_hitConfirmation = true;
		
		//Habilitap continuar o combo
		b_hitConfirmationForCombo = true;
		
		b_missAttack = false;
		i_hits ++;
		
		f_currentTimeToClearHits = f_timeToClearHitCount;
		if(GetAnyGrabState())
		{
			f_currentTimeToBreakGrab = info_grab.f_timeToBreakGrab;
			
			f_currentTimeToDisableCombo = 0.0f;
		}
		else
		{
			f_currentTimeToEnableNextComboAttack = GetLastAttackInfo().f_timeToEnableNextComboAttack;
			f_currentTimeToDisableCombo = GetLastAttackInfo().f_timeToDisableCombo;
		}
		
		if(GetLastAttackInfo() != null)
		{
			PlaySound(GetLastAttackInfo().list_hit);
			
			// The voice plays here only if it was not forced when the attack started.
			if(b_authorizePlayVoiceAttack)
			{
				PlaySound(GetLastAttackInfo().list_voice);						
				b_authorizePlayVoiceAttack = false;
			}
			
			AddPoints(GetLastAttackInfo().i_hitPoints);
		}
	}
		
	/// <summary>
	/// Advances the state when a clip finishes. It starts the jump after preparation, starts the
	/// special after its intro, returns finished actions to IDLE or GRAB, sets the stun loop, and
	/// plays the swipe sound for attacks that missed. Any transition into IDLE also clears ground
	/// recovery and the knockback leftovers.
	/// </summary>
	public void CompleteAnimDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		
		
		// Caso seja a desaceleração antes do pulo
		if(b_prepareJump && clip.name == info_basicAnimations.str_prepareToJumpAnimation)
		{
			// The jump itself happens in the next MoveY, which consumes b_makeJump.
			b_makeJump = true;
			b_prepareJump = false;
		}	
		else if(GetPlayerState() == PLAYER_STATES.SPECIAL_ATTACK_START)
		{
			MakeSpecialAttack();	
		}
		else if(GetPlayerState() == PLAYER_STATES.SPECIAL_ATTACK_END)
		{
			enum_playerState = PLAYER_STATES.IDLE;
		}
		else if(GetPlayerState() == PLAYER_STATES.GET_ITEM)
		{
			enum_playerState = PLAYER_STATES.IDLE;
		}
		else if(GetPlayerState() == PLAYER_STATES.STUN)
		{
			if(!InAir())
			{
				if(b_makeStunLoop)
				{
					b_inStunLoop = true;
				}
			}	
		}
		else if(GetPlayerState() == PLAYER_STATES.ATTACK)
		{	
			// A ground attack ends on its clip; a jump attack is instead ended by landing in
			// MoveProcessor.
			enum_playerState = PLAYER_STATES.IDLE;
			
			if(GetLastAttackMiss() && b_authorizePlayMissAttack && GetLastAttackInfo() != null)
			{
				PlaySound(GetLastAttackInfo().list_swipes);
			}			
			b_authorizePlayMissAttack = false;
			
			// Evitar que depois que o ataque seja executado ele continue dando dano a não ser que seja ataque continuo kkkkkkkkk
			b_attackInAction = false;
		}
		else if(GetPlayerState() ==  PLAYER_STATES.JUMP_ATTACK)
		{
			if(GetLastAttackMiss() && b_authorizePlayMissAttack && GetLastAttackInfo() != null)
			{
				PlaySound(GetLastAttackInfo().list_swipes);
			}
			
			b_authorizePlayMissAttack = false;
		}	
		else if(GetPlayerState() == PLAYER_STATES.GRAB_FIRST)
		{
			enum_playerState = PLAYER_STATES.GRAB;
			
			if(GetLastAttackMiss() && b_authorizePlayMissAttack && GetLastAttackInfo() != null)
			{
				PlaySound(GetLastAttackInfo().list_swipes);
			}			
			b_authorizePlayMissAttack = false;
			
			b_attackInAction = false;
			
			
		}
		else if(GetPlayerState() == PLAYER_STATES.GRAB_ATTACK)
		{
			enum_playerState = PLAYER_STATES.GRAB;
			
			if(GetLastAttackMiss() && b_authorizePlayMissAttack && GetLastAttackInfo() != null)
			{
				PlaySound(GetLastAttackInfo().list_swipes);
			}			
			b_authorizePlayMissAttack = false;
			
			b_attackInAction = false;
		}
		else if(GetPlayerState() == PLAYER_STATES.GRAB_THROW)
		{
			enum_playerState = PLAYER_STATES.IDLE;
			
			if(GetLastAttackMiss() && b_authorizePlayMissAttack && GetLastAttackInfo() != null)
			{
				PlaySound(GetLastAttackInfo().list_swipes);
			}			
			b_authorizePlayMissAttack = false;
			
			b_attackInAction = false;
		}
		else if(GetPlayerState() == PLAYER_STATES.GRAB_RELEASE)
		{
			enum_playerState = PLAYER_STATES.IDLE;
			
			if(GetLastAttackMiss() && b_authorizePlayMissAttack && GetLastAttackInfo() != null)
			{
				PlaySound(GetLastAttackInfo().list_swipes);
			}			
			b_authorizePlayMissAttack = false;
			
			b_attackInAction = false;
		}			
		else if(GetPlayerState() == PLAYER_STATES.CAPTURED_HIT)
		{
			enum_playerState = PLAYER_STATES.CAPTURED;
		}
		else if(GetPlayerState() == PLAYER_STATES.RECOVERY)
		{
			enum_playerState = PLAYER_STATES.IDLE;
		}
		
		if(GetPlayerState() == PLAYER_STATES.IDLE)
		{
			b_groundRecovery = false;
			f_currentHorizontalVelocityFromReceivedDamage = 0.0f;
			f_currentHorizontalMinVelocityFromReceivedDamage = 0.0f;	
			f_currentHorizontalDragFromReceivedDamage = 0.0f;
			f_currentJumpFactor = 0.0f;
			i_currentGrabHits = 0;
			b_damageMovement = false;
			b_inRun = false;
			b_inAir = false;
		}
	}
	
	/// <summary>
	/// Handles named frame events. AttackVelocityTrigger sets a new lunge speed taken from the
	/// frame's float. AttackEndTrigger plays the swipe sound at that frame if the attack missed,
	/// and it won't play again when the clip completes.
	/// </summary>
	public void AnimationTrigger(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNum)
	{
		tk2dSpriteAnimationFrame frame = clip.GetFrame(frameNum);
		
		if(frame.eventInfo == "AttackVelocityTrigger")
		{
			b_attackTriggerModification = true;
			f_currentAttackVelocityTrigger = frame.eventFloat;
		}
		
		if(frame.eventInfo == "AttackEndTrigger" && GetLastAttackMiss() && b_authorizePlayMissAttack)
		{
			b_authorizePlayMissAttack = false;
			
			if(GetLastAttackInfo() != null)
			{
				PlaySound(GetLastAttackInfo().list_swipes);
			}
		}
	}
		
	/// <summary>
	/// The clip choice is left to SelectAudioClip; nothing plays when it returns null.
	/// </summary>
	public void PlaySound(List <AudioClipPlus> list)
	{
		AudioClipPlus clip = AudioClipPlus.SelectAudioClip(list);
		
		if(clip != null)
		{
			clip.PlaySoundSFX(audioS_audioSource);
		}
	}
	
	public void PlaySound(AudioClipPlus clip)
	{
		if(clip != null)
		{
			clip.PlaySoundSFX(audioS_audioSource);
		}
	}
	
	/// <summary>
	/// Picks the portrait sprite name. The damage portrait appears only during the frame a hit was
	/// taken, the death portrait while dead, and otherwise the life thresholds apply with strict
	/// comparisons: with high 70 and medium 30, life 50 gives the medium portrait. An invalid
	/// sprite gives an empty string.
	/// </summary>
	public string GetCurrentThumb()
	{
		string output = string.Empty;
		
		if(GetPlayerState() == PLAYER_STATES.RECEIVE_DAMAGE)
		{
			if(GetReceiveHit())
			{
				output = info_thumbs.GetDamageThumb();
				
				if(!info_thumbs.CheckValidSprite(output))
				{
					output = string.Empty;
				}
			}
		}
		else if(GetPlayerState() == PLAYER_STATES.DEAD)
		{
			if(info_thumbs.CheckValidSprite(info_thumbs.str_death))
			{
				output = info_thumbs.str_death;
			}
		}
		else if(GetCurrentLife() > info_thumbs.f_highHPBase)
		{
			if(info_thumbs.CheckValidSprite(info_thumbs.str_hpHigh))
			{
				output = info_thumbs.str_hpHigh;
			}
		}	
		else if(GetCurrentLife() > info_thumbs.f_mediumHPBase)
		{
			if(info_thumbs.CheckValidSprite(info_thumbs.str_hpMedium))
			{
				output = info_thumbs.str_hpMedium;
			}
		}	
		else
		{
			if(info_thumbs.CheckValidSprite(info_thumbs.str_hpLower))
			{
				output = info_thumbs.str_hpLower;
			}
		}
		return output;
	}
	
	/// <summary>
	/// True when the ground reference y minus the object y lies strictly between min and max.
	/// Example: ground y 2.0 and object y 1.8 give 0.2, which is inside a range of -0.5 to 0.5.
	/// </summary>
	public bool CheckObjectInLane(Vector3 objectPosition,float min, float max)
	{					
		Vector3 distanceFromRef = GetGroundReference() - objectPosition;
		
		if(distanceFromRef.y > min && distanceFromRef.y < max)
		{                                         
			return true;
		}	
	
		return false;
	}
	
	/// <summary>
	/// With stage info the drop is left to it; without, the character simply dies.
	/// </summary>
	public void DropPlayer()
	{
		if(info_myPlayerStageInfo != null)
		{
			info_myPlayerStageInfo.DropPlayer();
		}
		else
		{
			KillPlayer();
		}
	}
	
	/// <summary>
	/// Death follows in the next LifeProcessor, through Dead with no extra launch.
	/// </summary>
	public void KillPlayer()
	{
		f_life = 0.0f;
	}
	
	public void SetInvincibilityTime(float time)
	{
		f_currentInvincibilityTime = time;
	}
	
	// Use carefully
	public void SetInputKeys(UserInputKeys keys)
	{
		playerIn_input.SetUserInput(keys);
	}
	
	public void DisableInputs(bool disable)
	{
		b_disableController = disable;
	}
	
	public void LockPlayerInCameraRange(bool lockPlayer)
	{
		b_lockPlayerInCamera = lockPlayer;
	}
	
	public void SetPlayerStageInfo(PlayerStageInfo info)
	{
		info_myPlayerStageInfo = info;
	}
	
	/// <summary>
	/// A grounded character's reference is reset to the body on the next MoveProcessor, so this
	/// mainly matters while airborne.
	/// </summary>
	public void SetGround(Vector3 newGroundReference)
	{
		v3_groundReferencePosition = newGroundReference;
	}
	
	public void DisableWalkTest(bool disable)
	{
		b_disableWalkTestMovimentation = disable;
	}
	
	/// <summary>
	/// The floor point is left unchanged, so the character lands once its body drops below it.
	/// </summary>
	public void ForcePlayerInAirState()
	{
		b_inAir = true;
		enum_playerState = PLAYER_STATES.JUMP;
	}
	
	public void ForcePlayerOrientation(bool goRight)
	{
		b_right = goRight;
	}
	
	public void StopRun()
	{
		b_inRun = false;
	}
	
	public void SetDamageCount(int damageCount){
		i_damageCount = damageCount;
	}
		
	#region getters
	
	public bool GetAnyCapturedState()
	{
		return (GetPlayerState() == PLAYER_STATES.CAPTURED || GetPlayerState() == PLAYER_STATES.CAPTURED_HIT || GetPlayerState() == PLAYER_STATES.CAPTURED_THROW);
	}
	
	public bool GetAnyGrabState()
	{
		return (GetPlayerState() == PLAYER_STATES.GRAB || GetPlayerState() == PLAYER_STATES.GRAB_ATTACK || GetPlayerState() == PLAYER_STATES.GRAB_FIRST || GetPlayerState() == PLAYER_STATES.GRAB_RELEASE || GetPlayerState() == PLAYER_STATES.GRAB_THROW);
	}
	
	public bool GetLastAttackMiss()
	{
		return b_missAttack;
	}
	
	public float GetCurrentLife()
	{
		return f_life;
	}
	
	public float GetMaxLife()
	{
		return info_life.f_totalLife;
	}
	
	public float GetCurrentStun()
	{
		return f_stun;
	}
	
	public float GetMaxPower()
	{
		return info_special.f_power;
	}
	
	public bool GetReceiveHit()
	{
		return b_receiveDamage;
	}
	
	public string GetPlayerName()
	{
		return str_name;
	}
	
	public int GetDamageCount(){
		return i_damageCount;
	}
	
	public bool GetTouchGround()
	{
		return b_touchGround;
	}
	
	public int GetUnlockedCombos()
	{
		return i_combosUnlocked;
	}
	
	/// <summary>
	/// Returns a new default AttackInfo when the chain is empty, so callers can read its fields
	/// without a null check; changes to that object are not kept.
	/// </summary>
	public AttackInfo GetLastAttackInfo() 
	{
		if(list_currrentAttacks.Count > 0)
		{
			return list_currrentAttacks[list_currrentAttacks.Count-1];
		}
		
		return new AttackInfo();
	}
		
	public bool PlayerLookingToRight()
	{
		return b_right;
	}
		
	public Vector3 GetGroundReference()
	{
		return v3_groundReferencePosition;
	}
	
	public bool GetHitConfirmation()
	{
		return b_hitConfirmation;
	}
		
	/// <summary>
	/// True while the combo window timer is running.
	/// </summary>
	private bool GetComboInAction()
	{
		bool output = false;
		
		if(f_currentTimeToDisableCombo > 0.0f)
		{
			output = true;
		}
		
		return output;
	}
		
	/// <summary>
	/// The next combo step needs the delay to be over, the active attack to allow chaining and the
	/// last attack to have landed.
	/// </summary>
	private bool GetNextComboAttackEnable()
	{
		bool output = false;
		
		if(f_currentTimeToEnableNextComboAttack <= 0.0f && GetLastAttackInfo().b_authorizeCombo && b_hitConfirmationForCombo)
		{
			output = true;
		}
		
		return output;
	}
		
	public bool GetPlayerInInvincibilityTime()
	{
		return f_currentInvincibilityTime > 0.0f ? true : false;
	}
		
	public PlayerController GetPlayerCapturedByMe()
	{
		return controller_playerCapturedByMe;
	}
		
	public PlayerController GetPlayerWhoCapturedMe()
	{
		return controller_playerWhoCapturedMe;
	}
		
	public PlayerController GetBadPlayer()
	{
		return controller_hitMe;
	}
		
	public PlayerController GetDuckPlayer()
	{
		return controller_iHit;
	}
		
	public bool InAir()
	{
		return b_inAir;
	}
	
	public bool InAirborne()
	{
		return b_inAirborne;
	}
		
	public bool InGroundRecovery()
	{
		return b_groundRecovery;
	}
	
	public bool InPreparationToJump()
	{
		return b_prepareJump;
	}
	
	public bool InStunLoop()
	{
		return b_inStunLoop;
	}
		
	public bool IsEnemy()
	{
		return b_enemy;
	}
		
	public bool GetPlayerDead()
	{
		return GetPlayerState() == PLAYER_STATES.DEAD ? true : false;
	}
		
	public bool GetLockedLeft()
	{
		return b_lockedLeft;
	}
	
	public bool GetLockedRight()
	{
		return b_lockedRight;
	}
	
	public Vector3 GetVelocity()
	{
		return v3_currentVelocity;
	}
		
	public PLAYER_STATES GetPlayerState ()
	{
		return enum_playerState;
	}
	
	public CAPTURED_POSITION GetCapturedPosition()
	{
		return enum_capturedPosition;
	}
	
	#endregion
	
	/// <summary>
	/// Shown hit sprites are unparented, so they would outlive this object; each one is destroyed
	/// explicitly after the coroutines stop.
	/// </summary>
	private void OnDestroy()
	{
		StopAllCoroutines();
		
		foreach(tk2dSprite hit in list_hitSprites)
		{
			if(hit != null)
			   Destroy(hit.gameObject);
		}
	}
	
	/// <summary>
	/// Draws small crosses at the anchor points and, for enemies, a cube at the captured anchor, or
	/// for players a sphere at the grab anchor. An all-zero quaternion is replaced by identity
	/// before building the matrix, and the previous gizmo color and matrix are restored at the end.
	/// </summary>
	private void OnDrawGizmos()
	{
		if(b_drawColliderGizmos)
		{
			Color currentColor = Gizmos.color;
			
			Matrix4x4 matrix = Gizmos.matrix;
			
			Gizmos.color = Color.white;
			
			
			
			float halfGizmoSize = 0.05f;
			
			Vector3 point = base.transform.position + info_playerAnchors.v3_lowerLeftAnchor;
			Vector3 refPoint = new Vector3(point.x + halfGizmoSize,point.y,point.z);
			Gizmos.DrawLine(point,refPoint);
			refPoint = new Vector3(point.x,point.y + halfGizmoSize,point.z);
			Gizmos.DrawLine(point,refPoint);
			
			point = base.transform.position + info_playerAnchors.v3_upperRightAnchor;
			refPoint = new Vector3(point.x - halfGizmoSize,point.y,point.z);
			Gizmos.DrawLine(point,refPoint);
			refPoint = new Vector3(point.x,point.y - halfGizmoSize,point.z);
			Gizmos.DrawLine(point,refPoint);
			
			point = base.transform.position + info_playerAnchors.v3_centerAnchor;
			refPoint = new Vector3(point.x + halfGizmoSize,point.y,point.z);
			Gizmos.DrawLine(point,refPoint);
			refPoint = new Vector3(point.x - halfGizmoSize,point.y,point.z);
			Gizmos.DrawLine(point,refPoint);
			refPoint = new Vector3(point.x,point.y + halfGizmoSize,point.z);
			Gizmos.DrawLine(point,refPoint);
			refPoint = new Vector3(point.x,point.y - halfGizmoSize,point.z);
			Gizmos.DrawLine(point,refPoint);



			if(IsEnemy())
			{
				Quaternion quat = info_grab.quat_capturedAnchorRotation;
				
				if(quat == new Quaternion(0f,0f,0f,0f))
				{
					quat =  Quaternion.identity;
				}
				
				Matrix4x4 trMat = Matrix4x4.TRS(base.transform.position, quat , new Vector3(1.0f, 1.0f, 1.0f));
				
				Gizmos.matrix = trMat;
				
				Gizmos.color = Color.red;
				Vector3 gSize = new Vector3(0.05f, 0.05f, 0.05f);
				Gizmos.DrawCube(info_grab.v3_capturedAnchorPosition, gSize);
			}
			else
			{
				Quaternion quat = info_grab.quat_grabAnchorRotation;
				
				if(quat == new Quaternion(0f,0f,0f,0f))
				{
					quat =  Quaternion.identity;
				}
				
				Matrix4x4 trMat = Matrix4x4.TRS(base.transform.position, quat , new Vector3(1.0f, 1.0f, 1.0f));
				
				Gizmos.matrix = trMat;
				
				Gizmos.color = Color.blue;
				
				Gizmos.DrawSphere(info_grab.v3_grabAnchorPosition,0.04f);
			}
			
			Gizmos.color = currentColor;
			Gizmos.matrix = matrix;
			
		}
	}
}
