/*
 * Each frame, copies one player's button state from an attached UserInputKeys into this
 * component's own flags, which other code reads as the player's input. Update returns early while
 * a StageController reports a pause or a special in action, so the previous frame's flags stay as
 * they were. When input is disabled, or there is no enabled key source, every flag is cleared
 * instead. While reading keys, directional presses are collected in a list that is emptied every
 * f_timeToClearDirectionalInputCash seconds; two left presses or two right presses in a row inside
 * one window raise MakeRun. Start tells an already assigned key source to drop its start press
 * once.
 */
using UnityEngine;
using System.Collections.Generic;


public class PlayerInput : MonoBehaviour {

    /// <summary>
    /// Accumulate the time of one click.
    /// Every n time clear the inputs clicks so can detects if one make a left-left or right-right for run..
    /// And continues whit other inputs.
    /// </summary>
    private float f_currentTimeToClearDirectionalInputCash;


    /// <summary>
    /// Time to clear the directional input arrays for unable or able to confirm a "RUN" gesture.
    /// </summary>
    public float f_timeToClearDirectionalInputCash = 0.3f;


    /// <summary>
    /// When true, Update calls Reset every frame and never reads the keys; DisableInput sets it.
    /// </summary>
    private bool b_disableInput = false;


	/// <summary>
	/// only refill
	/// </summary>
    public UserInputKeys keys_userInputKeys = null;
	
	/// <summary>
	/// Test variable.
	/// </summary>
    protected bool b_testLeft = true;
	
	/// <summary>
	/// Test variable
	/// </summary>
    protected bool b_testRight = true;

	/// <summary>
	/// Test variable
	/// </summary>
    protected bool b_testUp = true;

	/// <summary>
	/// Test variable.
	/// </summary>
    protected bool b_testDown = true;
	
	/// <summary>
	/// List for the directional input cash.
	/// </summary>
    protected List<KeyCode> list_directionalInputCash = new List<KeyCode>();
	

    protected System.Collections.ArrayList arrayList_directionInputCash = new System.Collections.ArrayList();

    /// <summary>
    /// Make a run action, and it only works one frame...
    /// </summary>
    private bool b_makeRunAction = false;

    /// <summary>
    /// Set true only in the frame that completes a left-left or right-right pair. It is cleared at
    /// the start of every UserUpdateInput and by Reset, so callers must read it in that same frame.
    /// </summary>
    public bool MakeRun
    {
        get 
        {
            return b_makeRunAction;
        }
        protected set 
        {
            b_makeRunAction = value;
        }
    }

    private bool b_rightPressed = false;
    /// <summary>
    /// Each flag pair mirrors the same-named pair on UserInputKeys, where "Down" marks a press once
    /// and "Pressed" a held key. The setters are protected, so only this class or a subclass can
    /// write them.
    /// </summary>
    public bool RightPressed
    {
        get
        {
            return b_rightPressed;
        }
        protected set
        {
            b_rightPressed = value;
        }
    }


    private bool b_rightDown = false;
    public bool RightDown
    {
        get
        {
            return b_rightDown;
        }
        protected set
        {
            b_rightDown = value;
        }
    }


    private bool b_leftPressed = false;
    public bool LeftPressed
    {
        get
        {
            return b_leftPressed;
        }
        protected set
        {
            b_leftPressed = value;
        }
    }


    private bool b_leftDown = false;
    public bool LeftDown
    {
        get
        {
            return b_leftDown;
        }
        protected set
        {
            b_leftDown = value;
        }
    }

    private bool b_upPressed = false;
    public bool UpPressed
    {
        get
        {
            return b_upPressed;
        }
        protected set
        {
            b_upPressed = value;
        }
    }

    private bool b_upDown = false;
    public bool UpDown
    {
        get
        {
            return b_upDown;
        }
        protected set
        {
            b_upDown = value;
        }
    }

    private bool b_downPressed = false;
    public bool DownPressed
    {
        get
        {
            return b_downPressed;
        }
        protected set
        {
            b_downPressed = value;
        }
    }

    private bool b_downDown = false;
    public bool DownDown
    {
        get
        {
            return b_downDown;
        }
        protected set
        {
            b_downDown = value;
        }
    }


    private bool b_punchPressed = false;
    public bool PunchPressed
    {
        get
        {
            return b_punchPressed;
        }
        protected set
        {
            b_punchPressed = value;
        }
    }


    private bool b_punchDown = false;
    public bool PunchDown
    {
        get
        {
            return b_punchDown;
        }
        protected set
        {
            b_punchDown = value;
        }
    }


    private bool b_kickPressed = false;
    public bool KickPressed
    {
        get
        {
            return b_kickPressed;
        }
        protected set
        {
            b_kickPressed = value;
        }
    }


    private bool b_kickDown = false;
    public bool KickDown
    {
        get
        {
            return b_kickDown;
        }
        protected set
        {
            b_kickDown = value;
        }
    }

    private bool b_jumpPressed = false;
    public bool JumpPressed
    {
        get
        {
            return b_jumpPressed;
        }
        protected set
        {
            b_jumpPressed = value;
        }
    }

    private bool b_jumpDown = false;
    public bool JumpDown
    {
        get
        {
            return b_jumpDown;
        }
        protected set
        {
            b_jumpDown = value;
        }
    }

    private bool b_specialPressed = false;
    public bool SpecialPressed
    {
        get
        {
            return b_specialPressed;
        }
        protected set
        {
            b_specialPressed = value;
        }
    }

    private bool b_specialDown = false;
    public bool SpecialDown
    {
        get
        {
            return b_specialDown;
        }
        protected set
        {
            b_specialDown = value;
        }
    }

    private bool b_blockPressed = false;
    public bool BlockPressed
    {
        get
        {
            return b_blockPressed;
        }
        protected set
        {
            b_blockPressed = value;
        }
    }

    private bool b_blockDown = false;
    public bool BlockDown
    {
        get
        {
            return b_blockDown;
        }
        protected set
        {
            b_blockDown = value;
        }
    }

    private bool b_comboUnlock = false;
    public bool ComboUnlocked
    {
        get
        {
            return b_comboUnlock;
        }
        protected set
        {
            b_comboUnlock = value;
        }
    }


    private bool b_startDown = false;
    public bool StartDown
    {
        get
        {
            return b_startDown;
        }
        protected set
        {
            b_startDown = value;
        }
    }

    /// <summary>
    /// Called every frame.
    /// </summary>
	public virtual void Update()
    {
        // With no StageController instance the pause check is skipped and input is processed
        // normally.
        if( StageController.Instance() != null )
        {
            if (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction()) // On Level Up User Cannot be Controlled.
            {
                // Returning without Reset leaves every flag, MakeRun included, at its last value
                // for as long as the pause or special lasts.
                return;
            }
        }

        if (b_disableInput)
        {
            Reset();
            return;
        }

		// A null source and a source with b_enabled false take the same path, which in this class
		// clears all flags.
		if( keys_userInputKeys != null )
		{
			if( keys_userInputKeys.b_enabled )
			{
				UserUpdateInput();
			}
			else
			{
				NoUserUpdateInput();
			}
		}
		else
		{
			NoUserUpdateInput();
		}

    }


    /// <summary>
    /// Called from Update() when there is a registered user input enabled.
    /// Update the values of the booleans like: LeftDown, LeftPressed etc...
    /// It's a virtual method. Optional.
    /// </summary>
    protected virtual void UserUpdateInput()
    {
		RightDown = keys_userInputKeys.RightDown;
		RightPressed = keys_userInputKeys.RightPressed;
			
		LeftDown = keys_userInputKeys.LeftDown;
		LeftPressed = keys_userInputKeys.LeftPressed;
			
		UpDown = keys_userInputKeys.UpDown;
		UpPressed = keys_userInputKeys.UpPressed;
			
		DownDown = keys_userInputKeys.DownDown;
		DownPressed = keys_userInputKeys.DownPressed;
			
		PunchDown  = keys_userInputKeys.PunchDown;
		PunchPressed  = keys_userInputKeys.PunchPressed;
			
		KickDown = keys_userInputKeys.KickDown;
		KickPressed = keys_userInputKeys.KickPressed;
			
		JumpDown = keys_userInputKeys.JumpDown;
		JumpPressed = keys_userInputKeys.JumpPressed;
			
		SpecialDown = keys_userInputKeys.SpecialDown;
		SpecialPressed = keys_userInputKeys.SpecialPressed;

        // Block is never read from the keys; this class only ever sets it false.
        BlockDown = false;
        BlockPressed = false;

		ComboUnlocked = keys_userInputKeys.ComboUnlocked;
		
		StartDown = keys_userInputKeys.StartDown;

        // Cleared before detection so a run lasts one frame unless a new pair completes.
        MakeRun = false;

        // Fixed, non-sliding window. With 0.3, the countdown starts at 0.3 and the list is emptied
        // once it reaches zero. A press late in one window and a second press just after the clear
        // are not paired.
        f_currentTimeToClearDirectionalInputCash -= GlobalUtils.GetFrameTime();

        if (f_currentTimeToClearDirectionalInputCash <= 0.0f)
        {
            // Only the timer is restarted here; a completed run clears the list below but does not
            // restart the timer.
            f_currentTimeToClearDirectionalInputCash = f_timeToClearDirectionalInputCash; // restart
            list_directionalInputCash.Clear();
            arrayList_directionInputCash.Clear();
        }

		// Within one frame, entries are added in the order left, right, up, down. So left and
		// right landing together append [left, right], and the pair does not match.
		if( keys_userInputKeys.LeftDown )
		{
			list_directionalInputCash.Add( keys_userInputKeys.key_left );
		}
				
		if( keys_userInputKeys.RightDown )
		{
			list_directionalInputCash.Add( keys_userInputKeys.key_right );
		}

		if( keys_userInputKeys.UpDown  )
		{
			list_directionalInputCash.Add( keys_userInputKeys.key_up );
		}

		if( keys_userInputKeys.DownDown  )
		{
			list_directionalInputCash.Add( keys_userInputKeys.key_down );
		}

		// Only the last two entries are compared. [left, left] raises a run, [left, up, left] does
		// not, and [up, up] matches but is rejected because only left or right qualify.
		if( list_directionalInputCash.Count >= 2 )
		{
			if( list_directionalInputCash[list_directionalInputCash.Count - 1] == list_directionalInputCash[list_directionalInputCash.Count - 2] )
			{
				if( list_directionalInputCash[list_directionalInputCash.Count - 1] == keys_userInputKeys.key_left ||
				    list_directionalInputCash[list_directionalInputCash.Count - 1] == keys_userInputKeys.key_right  )
				{
				    MakeRun = true;
					// Emptying the list means a third press of the same key starts a new pair
					// instead of raising another run on the next frame.
					list_directionalInputCash.Clear();
				}
				
			}
		}

    }

	/// <summary>
	/// Called from Update when there are not a register user in the system.
	/// Update the values of the booleans like: LeftDown, LeftPressed etc...
	/// It's a virtual method. Optional if subclass want to do something.
	/// </summary>
    protected virtual void NoUserUpdateInput()
    {
        // The base class has no input source to read, so it clears everything; a subclass can
        // override this to drive the flags itself.
        Reset();
    }

	/// <summary>
	/// Resets all keys.
	/// </summary>
    public void Reset()
    {
        // Public so outside code can clear input directly; Update also calls it every frame while
        // input is disabled.
        RightDown = false;
        RightPressed = false;

        LeftDown = false;
        LeftPressed = false;

        UpDown = false;
        UpPressed = false;

        DownDown = false;
        DownPressed = false;

        PunchDown = false;
        PunchPressed = false;

        KickDown = false;
        KickPressed = false;

        JumpDown = false;
        JumpPressed = false;

        SpecialDown = false;
        SpecialPressed = false;

        BlockDown = false;
        BlockPressed = false;

        ComboUnlocked = false;

        StartDown = false;

        MakeRun = false;
    }

	/// <summary>
	/// Disables the input.
	/// </summary>
	/// <param name="disable">Disable.</param>
    public void DisableInput(bool disable)
    {
        // Takes effect on the next Update.
        b_disableInput = disable;
    }

    public void SetUserInput(UserInputKeys keys)
    {
        // The new source is read from the next enabled Update. Unlike in Start, DisableStart is
        // not called here.
        keys_userInputKeys = keys;
    }

    void Awake()
    {
        // Starts the countdown at a full window, so the first clear comes one full window after
        // startup.
        f_currentTimeToClearDirectionalInputCash = f_timeToClearDirectionalInputCash;
    }

    void Start()
    {
        // Only a source assigned before Start gets this call.
        if( keys_userInputKeys != null )
		{
			keys_userInputKeys.DisableStart();
		}
    }


}
