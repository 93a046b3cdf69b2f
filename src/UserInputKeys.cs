using UnityEngine;

/// <summary>
/// This keys are configured in the editor base on the logic of the character's to control.
/// </summary>
public class UserInputKeys : MonoBehaviour 
{
    /// <summary>
    /// Key code of the key to be assigned to the left action.
    /// </summary>
    public KeyCode key_left;
    /// <summary>
    /// Key code of the key to be assigned to the right action.
    /// </summary>
    public KeyCode key_right;
    /// <summary>
    /// Key code of the key to be assigned to the up action.
    /// </summary>
    public KeyCode key_up;
    /// <summary>
    /// Key code of the key to be assigned to the down action.
    /// </summary>
    public KeyCode key_down;
    /// <summary>
    /// Key code of the key to be assigned to the punch action.
    /// </summary>
    public KeyCode key_punch;
    /// <summary>
    /// Key code of the key to be assigned to the kick action.
    /// </summary>
    public KeyCode key_kick;
    /// <summary>
    /// Key code of the key to be assigned to the jump action.
    /// </summary>
    public KeyCode key_jump;
    /// <summary>
    /// Assigned in FillInputKeys like the other keys.
    /// </summary>
    public KeyCode key_special;
    public KeyCode key_start;
    /// <summary>
    /// Key code of the key to be assigned to the joystick punch action.
	/// If is not 0 will use this key when the keyboard is not empty or null.
    /// </summary>
    public KeyCode key_joyPunch;
    /// <summary>
    /// Key code of the key to be assigned to the joystick kick action.
	/// If is not 0 will use this key when the keyboard is not empty or null.
    /// </summary>
    public KeyCode key_joyKick;
    /// <summary>
    /// Key code of the key to be assigned to the joystick jump actino.
	/// If is not 0 will use this key when the keyboard is not empty or null.
    /// </summary>
    public KeyCode key_joyJump;
    /// <summary>
    /// Assigned in FillInputKeys like the other joystick keys.
    /// </summary>
    public KeyCode key_joySpecial;
    /// <summary>
    /// Key code of the key to be assigned to the joystick start action.
    /// </summary>
    public KeyCode key_joyStart;

    /// <summary>
    /// Key code of the key to be assigned to the joystick combo power up.
	/// If is not 0 will use this key when the keyboard is not empty or null.
    /// </summary>
    public KeyCode key_comboLevelUp;


    /// <summary>
    /// When 0 the keyboard is empty or null.
    /// </summary>
    private int i_totalKeysDown = 0;

    /// <summary>
    /// If true the joystick is enabled. Not in use.
    /// </summary>
    private bool b_joystickKeyDown = false;
    /// <summary>
    /// Nothing in this class ever sets this, so it is always false here.
    /// </summary>
    public bool JoystickKeyDown
    {
        get
        {
            return b_joystickKeyDown;
        }
        protected set
        {
            b_joystickKeyDown = value;
        }
    }
    
    
    
    /// <summary>
    /// Key pressed RIGHT.
    /// </summary>
    private bool b_rightPressed = false;
    
	/// <summary>
    /// Key pressed RIGHT.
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

	/// <summary>
    /// Key pressed RIGHT Once.
    /// </summary>
    private bool b_rightDown = false;
    
	/// <summary>
    /// Key pressed RIGHT Once.
    /// </summary>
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

	/// <summary>
    /// Key pressed LEFT.
    /// </summary>
    private bool b_leftPressed = false;
   
	/// <summary>
    /// Key pressed LEFT.
    /// </summary>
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
	
	/// <summary>
    /// Key pressed LEFT Once.
    /// </summary>
    private bool b_leftDown = false;
    
	/// <summary>
    /// Key pressed LEFT Once.
    /// </summary>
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
    /// <summary>
    /// Key pressed UP.
    /// </summary>
    private bool b_upPressed = false;
    
	/// <summary>
    /// Key pressed UP.
    /// </summary>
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
    
	/// <summary>
    /// Key pressed UP Once.
    /// </summary>
    private bool b_upDown = false;
    
	/// <summary>
    /// Key pressed UP once.
    /// </summary>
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
    
	/// <summary>
    /// Key pressed DOWN.
    /// </summary>
    private bool b_downPressed = false;
    
	/// <summary>
    /// Key pressed DOWN.
    /// </summary>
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
    
	/// <summary>
    /// Key pressed down once.
    /// </summary>
    private bool b_downDown = false;
    
	/// <summary>
    /// Key pressed down once.
    /// </summary>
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
	
	/// <summary>
    /// Key pressed PUNCH.
    /// </summary>
    private bool b_punchPressed = false;
    
	/// <summary>
    /// Key pressed PUNCH.
    /// </summary>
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

	/// <summary>
    /// Key pressed PUNCH Once.
    /// </summary>
    private bool b_punchDown = false;
    
	/// <summary>
    /// Key pressed PUNCH Once.
    /// </summary>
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

	/// <summary>
    /// Key pressed KICK.
    /// </summary>
    private bool b_kickPressed = false;
    
	/// <summary>
    /// Key pressed KICK.
    /// </summary>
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
	
	/// <summary>
    /// Key pressed KICK Once.
    /// </summary>
    private bool b_kickDown = false;
    
	/// <summary>
    /// Key pressed KICK Once.
    /// </summary>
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
    
	/// <summary>
    /// Key pressed JUMP.
    /// </summary>
    private bool b_jumpPressed = false;
    
	/// <summary>
    /// Key pressed JUMP.
    /// </summary>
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
	
	/// <summary>
    /// Key pressed JUMP Once.
    /// </summary>
    private bool b_jumpDown = false;
    
	/// <summary>
    /// Key pressed JUMP Once.
    /// </summary>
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

    /// <summary>
	/// Key pressed SPECIAL.
    /// </summary>
    private bool b_SpecialPressed = false;
    
	/// <summary>
    /// Key pressed SPECIAL.
    /// </summary>
    public bool SpecialPressed
    {
        get 
        {
            return b_SpecialPressed;
        }
        protected set 
        {
            b_SpecialPressed = value;
        }
    }
	
	/// <summary>
    /// Key pressed SPECIAL Once.
    /// </summary>
    private bool b_SpecialDown = false;

	/// <summary>
    /// Key pressed SPECIAL Once.
    /// </summary>
    public bool SpecialDown
    {
        get 
        {
            return b_SpecialDown;
        }
        protected set 
        {
            b_SpecialDown = value;
        }
    }

    /// <summary>
    /// Key pressed START - ONCE
    /// </summary>
    private bool b_startDown = false;

    /// <summary>
    /// Key pressed START - ONCE
    /// </summary>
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

    private bool b_startPressed = false;
    
    /// <summary>
    /// Key pressed START.
    /// </summary>
    public bool StartPressed
    {
        get
        {
          return b_startPressed;
        }
        protected set
        {
            b_startPressed = value;
        }
    }

    /// <summary>
    /// Any key pressed - ONCE
    /// </summary>
    private bool b_anyDown = false;

    /// <summary>
    /// Any key pressed - ONCE
    /// </summary>
    public bool AnyDown
    {
        get
        {
            return b_anyDown;
        }
        protected set
        {
            b_anyDown = value;
        }
    }

    /// <summary>
    /// UpdateKeys never sets this, so it only reads true if a subclass sets it.
    /// </summary>
    private bool b_comboUnlock = false;

    public bool ComboUnlocked
    {
        get { return b_comboUnlock; }
        protected set { b_comboUnlock = value; }
    }

    /// <summary>
    /// If true the joystick is not controlled, the keyboard are, other wise the joystick will be controlled if the total keyboard keys down 
    /// are 0.
    /// </summary>
    public bool b_enabled = false;

    /// <summary>
    /// Simulates an axis for make the sticks. Not in use, but will enable when config all the joysticks, can add every one an axis.
    /// </summary>
    public float f_sticksMargin = 0.4f;

    
    /// <summary>
    /// Test value.
    /// </summary>
    private bool b_testLeftAnalogic = true;
    /// <summary>
    /// Test value.
    /// </summary>
    private bool b_testRightAnalogic = true;
    /// <summary>
    /// Test value.
    /// </summary>
    private bool b_testUpAnalogic = true;
    /// <summary>
    /// Test value.
    /// </summary>
    private bool b_testDownAnalogic = true;

	/// <summary>
	/// If true the sticks do the opposites thing. If UP is pressed will be DOWN and viceversa and if RIGHT == LEFT and viceversa. TEST only..
	/// </summary>
	public bool b_invertY = false;


    /// <summary>
    /// The player this set of inputs belongs to, as returned by GetPlayerMasterId.
    /// </summary>
    public PlayerStageInfo.PLAYER_ID playerId_id;

    /// <summary>
    /// The on-screen joystick the flags are read from. When it is null, every flag stays false
    /// after UpdateKeys.
    /// </summary>
    public Joystic_Mobile joystick_mobile;

    public PlayerStageInfo.PLAYER_ID GetPlayerMasterId()
    {
        return playerId_id;
    }

    

    /// <summary>
    /// Any subclass that declares its own Update replaces this one in Unity, so that subclass's
    /// flags are not cleared or refreshed each frame.
    /// </summary>
    private void Update()
    {
        UpdateKeys();
    }

    /// <summary>
    /// Clears only StartDown. The next UpdateKeys sets it again from the joystick.
    /// </summary>
    public void DisableStart()
    {
        StartDown = false;
    }

    /// <summary>
    /// Update the input values.
    /// </summary>
    public void UpdateKeys()
	{
        // Every flag is cleared first, so when there is no joystick nothing stays set from the
        // previous frame.
        ResetKeys();

        if (joystick_mobile != null)
        {
            // The Down flags are read before CustomUpdate and the Pressed flags after it. This
            // order keeps each Down flag from the earlier joystick state. Moving the call would
            // change which frame a tap shows up on.
            RightDown = joystick_mobile.RightDown;
            LeftDown = joystick_mobile.LeftDown;
            UpDown = joystick_mobile.UpDown;
            DownDown = joystick_mobile.DownDown;
            PunchDown = joystick_mobile.PunchDown;
            KickDown = joystick_mobile.KickDown;
            JumpDown = joystick_mobile.JumpDown;
            SpecialDown = joystick_mobile.SpecialDown;
            StartDown = joystick_mobile.StartDown;
            AnyDown = joystick_mobile.AnyDown;

            // The Down and Pressed reads rely on running on either side of this call.
            joystick_mobile.CustomUpdate();

            RightPressed = joystick_mobile.RightPressed;
            LeftPressed = joystick_mobile.LeftPressed;
            UpPressed = joystick_mobile.UpPressed;
            DownPressed = joystick_mobile.DownPressed;
            PunchPressed = joystick_mobile.PunchPressed;
            KickPressed = joystick_mobile.KickPressed;
            JumpPressed = joystick_mobile.JumpPressed;
            SpecialPressed = joystick_mobile.SpecialPressed;
            StartPressed = joystick_mobile.StartPressed;
        }
    }

   

	/// <summary>
	/// Gets the total keys down. If 0 not key is pressed in the keyboard.
	/// </summary>
	/// <returns>The total keys down.</returns>
    public int GetTotalKeysDown()
    {
        // Nothing in this class changes this, so it returns 0 unless a subclass sets it.
        return i_totalKeysDown;
    }

	/// <summary>
	/// Resets all the keys to false.
	/// </summary>
    public void ResetKeys()
    {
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

        ComboUnlocked = false;

        StartDown = false;
        StartPressed = false;

        AnyDown = false;
    }

    /// <summary>
    /// Copies the key bindings and the stick margin from another set of inputs. It does not copy
    /// the flags, the player id, the joystick or b_enabled. Passing null throws.
    /// </summary>
    public void FillInputKeys(UserInputKeys keys)
    {
        key_left = keys.key_left;
        key_right = keys.key_right;
        key_up = keys.key_up;
        key_down = keys.key_down;
        key_punch = keys.key_punch;
        key_kick = keys.key_kick;
        key_jump = keys.key_jump;
        key_special = keys.key_special;
        key_start = keys.key_start;
        
        key_joyPunch = keys.key_joyPunch;
        key_joyKick = keys.key_joyKick;
        key_joyJump = keys.key_joyJump;
        key_joySpecial = keys.key_joySpecial;
        key_joyStart = keys.key_joyStart;

        key_comboLevelUp = keys.key_comboLevelUp;

        f_sticksMargin = keys.f_sticksMargin;
    }
}
