/*
 * Reads a virtual thumbstick and five on-screen buttons and exposes them as per-frame flags for
 * other game code to poll. The object survives scene loads and attaches itself to the main
 * tk2dCamera the first time it finds one. An outside caller must invoke CustomUpdate once per
 * frame. That call clears the one-frame flags, refreshes the screen anchors and runs the drag
 * helper. It then clamps the knob inside a circle, turns its offset into -1, 0 or 1 per axis, and
 * derives held and just-pressed direction flags. Button flags come instead from the *DownBtn and
 * *UpBtn callbacks.
 */
using UnityEngine;

public class Joystic_Mobile : MonoBehaviour {

	public tk2dCamera cam_camera;
    public GameObject go_analogicBase;
    public GameObject go_analogicCircle;

    /// <summary>
    /// Radius, in the base's local units, that the knob offset is clamped to; also the radius of
    /// the editor gizmo.
    /// </summary>
    public float f_magnitude;
    /// <summary>
    /// Dead zone on the knob's local x: offsets within plus or minus this value leave XAxis at 0.
    /// f_yZone does the same for y and YAxis.
    /// </summary>
    public float f_xZone;
    public float f_yZone;

    public DragAndDropObject ddo_dragAndDrop;

    // Anchors
    public tk2dCameraAnchor anchor_lowerLeft;
    public tk2dCameraAnchor anchor_upperLeft;
    public tk2dCameraAnchor anchor_middleCenter;
    public tk2dCameraAnchor anchor_lowerRight;
    public tk2dCameraAnchor anchor_upperCenter;

    /// <summary>
    /// In this class these colliders are read only by OnDrawGizmos, which draws each one as a
    /// colored box.
    /// </summary>
    public BoxCollider collider_punch;
    public BoxCollider collider_kick;
    public BoxCollider collider_jump;
    public BoxCollider collider_special;
    public BoxCollider collider_start;

    /// <summary>
    /// Sprites retinted by HideJoystick with the global transparency value.
    /// </summary>
    public tk2dSprite[] array_spritesAlpha;

    private float f_xAxis;
    private float f_yAxis;

    /// <summary>
    /// Each direction has a Pressed flag, true on every frame the stick points that way, and a Down
    /// flag, true only on the first such frame.
    /// </summary>
    private bool b_rightPressed;
    private bool b_rightDown;
    private bool b_leftPressed;
    private bool b_leftDown;
    private bool b_upPressed;
    private bool b_upDown;
    private bool b_downPressed;
    private bool b_downDown;

    /// <summary>
    /// Button Pressed flags are not cleared by ResetKeys; they stay true from a *DownBtn call until
    /// the matching *UpBtn call.
    /// </summary>
    private bool b_punchPressed;
    private bool b_punchDown;
    private bool b_kickPressed;
    private bool b_kickDown;
    private bool b_jumpPressed;
    private bool b_jumpDown;
    private bool b_SpecialPressed;
    private bool b_SpecialDown;
    private bool b_startDown;
    private bool b_startPressed;

    /// <summary>
    /// True when any Down flag is set at the end of the latest CustomUpdate.
    /// </summary>
    private bool b_anyDown;

    /// <summary>
    /// Edge latches: a direction's Down flag fires only while its latch is set, firing clears the
    /// latch, and the latch is re-armed once the axis leaves that direction.
    /// </summary>
    private bool b_testLeftAnalogic = true;
    private bool b_testRightAnalogic = true;
    private bool b_testUpAnalogic = true;
    private bool b_testDownAnalogic = true;

	/// <summary>
	/// Holds -1, 0 or 1 after CustomUpdate; the protected setter limits writes to this class and
	/// its subclasses.
	/// </summary>
	public float XAxis {
		get {
            return this.f_xAxis;
		}
		protected  set {
            this.f_xAxis = value;
		}
	}

	public float YAxis {
		get {
            return this.f_yAxis;
		}
		protected set {
            this.f_yAxis = value;
		}
	}

    public bool RightPressed {
        get {
            return this.b_rightPressed;
        }
        protected set {
            this.b_rightPressed = value;
        }
    }

    public bool RightDown {
        get {
            return this.b_rightDown;
        }
        protected set {
            this.b_rightDown = value;
        }
    }

    public bool LeftPressed {
        get {
            return this.b_leftPressed;
        }
        protected set {
            this.b_leftPressed = value;
        }
    }

    public bool LeftDown {
        get {
            return this.b_leftDown;
        }
        protected set {
            this.b_leftDown = value;
        }
    }

    public bool UpPressed {
        get {
            return this.b_upPressed;
        }
        protected set {
            this.b_upPressed = value;
        }
    }

    public bool UpDown {
        get {
            return this.b_upDown;
        }
        protected set {
            this.b_upDown = value;
        }
    }

    public bool DownPressed {
        get {
            return this.b_downPressed;
        }
        protected set {
            this.b_downPressed = value;
        }
    }

    public bool DownDown {
        get {
            return this.b_downDown;
        }
        protected set {
            this.b_downDown = value;
        }
    }

    public bool PunchPressed {
        get {
            return this.b_punchPressed;
        }
        protected set {
            this.b_punchPressed = value;
        }
    }

    public bool PunchDown {
        get {
            return this.b_punchDown;
        }
        protected set {
            this.b_punchDown = value;
        }
    }

    /// <summary>
    /// The Down flag set here lasts only until the next CustomUpdate, whose ResetKeys clears it
    /// first.
    /// </summary>
    public void PunchDownBtn() {
        this.PunchDown = true;
        this.PunchPressed = true;
    }
    public void PunchUpBtn() {
        this.PunchPressed = false;
    }

    public bool KickPressed {
        get {
            return this.b_kickPressed;
        }
        protected set {
            this.b_kickPressed = value;
        }
    }

    public bool KickDown {
        get {
            return this.b_kickDown;
        }
        protected set {
            this.b_kickDown = value;
        }
    }

    public void KickDownBtn() {
        this.KickDown = true;
        this.KickPressed = true;
    }
    public void KickUpBtn() {
        this.KickPressed = false;
    }


    public bool JumpPressed {
        get {
            return this.b_jumpPressed;
        }
        protected set {
            this.b_jumpPressed = value;
        }
    }

    public bool JumpDown {
        get {
            return this.b_jumpDown;
        }
        protected set {
            this.b_jumpDown = value;
        }
    }

    public void JumpDownBtn() {
        this.JumpDown = true;
        this.JumpPressed = true;
    }
    public void JumpUpBtn() {
        this.JumpPressed = false;
    }


    public bool SpecialPressed {
        get {
            return this.b_SpecialPressed;
        }
        protected set {
            this.b_SpecialPressed = value;
        }
    }

    public bool SpecialDown {
        get {
            return this.b_SpecialDown;
        }
        protected set {
            this.b_SpecialDown = value;
        }
    }


    public void SpecialDownBtn() {
        this.SpecialDown = true;
        this.SpecialPressed = true;
    }
    public void SpecialUpBtn() {
        this.SpecialPressed = false;
    }

    public bool StartDown {
        get {
            return this.b_startDown;
        }
        protected set {
            this.b_startDown = value;
        }
    }

    public bool StartPressed {
        get {
            return this.b_startPressed;
        }
        protected set {
            this.b_startPressed = value;
        }
    }


    public void StartDownBtn() {
        this.StartDown = true;
        this.StartPressed = true;
    }
    public void StartUpBtn() {
        this.StartPressed = false;
    }

    public bool AnyDown {
		get {
            return this.b_anyDown;
		}

		protected set {
            this.b_anyDown = value;
		}
	}


	/// <summary>
	/// Parents the knob to the base at its origin, so the knob's localPosition read in CustomUpdate
	/// is its offset from the base center.
	/// </summary>
	void Awake() {

        DontDestroyOnLoad(gameObject);
        // Without both objects the knob setup is skipped; CustomUpdate also returns early when the
        // knob is missing.
        if(this.go_analogicCircle == null || this.go_analogicBase == null) {
            return;
        }
        this.go_analogicCircle.transform.parent = this.go_analogicBase.transform;
        this.go_analogicCircle.transform.localPosition = new Vector3(0F, 0F, 0F);

    }


    /// <summary>
    /// Flags are cleared first, so every early return below leaves all direction flags and AnyDown
    /// false for this frame.
    /// </summary>
    public void CustomUpdate() {

        this.ResetKeys();

        if(this.anchor_lowerLeft == null || this.anchor_lowerRight == null || this.anchor_middleCenter == null || this.anchor_upperLeft == null || this.anchor_upperCenter == null) {
            return;
        }

        // The camera is looked up lazily, and until Camera.main carries a tk2dCamera the method
        // stops here each frame. Once found, the joystick becomes its child at local z 0.5, so it
        // moves with the camera.
        if(this.cam_camera == null) {
            var camera = Camera.main.GetComponent<tk2dCamera>();

            if(camera != null) {
                this.cam_camera = camera;
                this.transform.parent = this.cam_camera.transform;
                this.transform.localPosition = new Vector3(0F, 0F, 0.5F);
            }
            else {
               return; 
            }
        }


        // On the first pass each anchor is only handed the camera. Later passes force the anchor
        // to recompute its transform, so the controls stay placed relative to the camera view.
        if(this.anchor_lowerLeft.AnchorCamera == null) {
            this.anchor_lowerLeft.AnchorCamera = this.cam_camera.camera;
        }
        else {
            this.anchor_lowerLeft.ForceUpdateTransform();
        }

        if(this.anchor_lowerRight.AnchorCamera == null) {
            this.anchor_lowerRight.AnchorCamera = this.cam_camera.camera;
        }
        else {
            this.anchor_lowerRight.ForceUpdateTransform();
        }

        if(this.anchor_middleCenter.AnchorCamera == null) {
            this.anchor_middleCenter.AnchorCamera = this.cam_camera.camera;
        }
        else {
            this.anchor_middleCenter.ForceUpdateTransform();
        }

        if(this.anchor_upperLeft.AnchorCamera == null) {
            this.anchor_upperLeft.AnchorCamera = this.cam_camera.camera;
        }
        else {
            this.anchor_upperLeft.ForceUpdateTransform();
        }

        if(this.anchor_upperCenter.AnchorCamera == null) {
            this.anchor_upperCenter.AnchorCamera = this.cam_camera.camera;
        }
        else {
            this.anchor_upperCenter.ForceUpdateTransform();
        }

        if(this.go_analogicCircle == null) {
            return;
        }
        bool b_resetZero = true;
        
        // The drag helper runs before the knob position is read, so any change it makes this frame
        // is seen below.
        if(b_resetZero && this.ddo_dragAndDrop != null) {
            this.ddo_dragAndDrop.CustomUpdate();
        } 


        // A zero offset means the knob sits at rest, so the drag hit point is used instead, when
        // there is a ddo_dragAndDrop.
        Vector3 v3_pos = this.go_analogicCircle.transform.localPosition;

        if(v3_pos.magnitude == 0 && this.ddo_dragAndDrop != null) {
            v3_pos = this.ddo_dragAndDrop.v3_outHit;
        }

        // The clamp keeps the direction and shortens the offset to the radius. With f_magnitude 2
        // and an offset of (3, 4, 0), the magnitude is 5, the scale is 0.4, and the knob ends at
        // (1.2, 1.6, 0).
        if(v3_pos.magnitude > this.f_magnitude) {

            float f_scale = this.f_magnitude / v3_pos.magnitude;
            v3_pos *= f_scale;

            b_resetZero = false;
        }
        // Written back so the drawn knob stays inside the circle.
        this.go_analogicCircle.transform.localPosition = v3_pos;

        // Quantizes the offset: with f_xZone 0.3, an x of 0.5 gives 1 and an x of -0.2 gives 0.
        if(v3_pos.x > this.f_xZone) {
            this.XAxis = 1;
        }
        else if(v3_pos.x < -this.f_xZone) {
            this.XAxis = -1;
        }
        else {
            this.XAxis = 0;
        }

        if(v3_pos.y > this.f_yZone) {
            this.YAxis = 1;
        }
        else if(v3_pos.y < -this.f_yZone) {
            this.YAxis = -1;
        }
        else {
            this.YAxis = 0;
        }


        // These checks compare the quantized axis, not the raw offset, against the zones, so with
        // a zone below 1 they fire whenever the axis is nonzero in that direction. Take f_xZone
        // 0.3 and XAxis values of 1, 1, 0, 1 over four frames. RightDown is then true, false,
        // false, true, because the latch clears on the first frame and is re-armed only when XAxis
        // drops to 0.
        if(this.XAxis < -this.f_xZone && this.b_testLeftAnalogic) {
            this.LeftDown = true;
            this.b_testLeftAnalogic = false;
        }

        if(this.XAxis > this.f_xZone && this.b_testRightAnalogic) {
            this.RightDown = true;
            this.b_testRightAnalogic = false;
        }

        if(this.YAxis > this.f_yZone && this.b_testUpAnalogic) {
            this.UpDown = true;
            this.b_testUpAnalogic = false;
        }

        if(this.YAxis < -this.f_yZone && this.b_testDownAnalogic) {
            this.DownDown = true;
            this.b_testDownAnalogic = false;
        }

        // Re-arms each latch once the axis has left its direction.
        if(this.XAxis > -this.f_xZone) {
            this.b_testLeftAnalogic = true;
        }
        if(this.XAxis < this.f_xZone) {
            this.b_testRightAnalogic = true;
        }
        if(this.YAxis < this.f_yZone) {
            this.b_testUpAnalogic = true;
        }
        if(this.YAxis > -this.f_yZone) {
            this.b_testDownAnalogic = true;
        }

        // Held flags are set on every frame the axis points that way, unlike the latched Down
        // flags.
        if(this.XAxis < -this.f_xZone) {
            this.LeftPressed = true;
        }
        if(this.XAxis > this.f_xZone) {
            this.RightPressed = true;
        }
        if(this.YAxis > this.f_yZone) {
            this.UpPressed = true;
        }
        if(this.YAxis < -this.f_yZone) {
            this.DownPressed = true;
        }

        // ResetKeys cleared the button Down flags at the top of this method, so they count here
        // only if set again after that point within this call.
        if(this.RightDown || this.LeftDown || this.UpDown || this.DownDown || this.PunchDown || this.KickDown || this.JumpDown || this.SpecialDown || this.StartDown) {
            this.AnyDown = true;
        }

   }

	/// <summary>
	/// Clears every Down flag, the four direction Pressed flags and AnyDown; button Pressed flags
	/// are left for the *UpBtn callbacks.
	/// </summary>
	public void ResetKeys() {
        this.RightDown = false;
        this.RightPressed = false;
        this.LeftDown = false;
        this.LeftPressed = false;
        this.UpDown = false;
        this.UpPressed = false;
        this.DownDown = false;
        this.DownPressed = false;
        this.PunchDown = false;
        this.KickDown = false;
        this.JumpDown = false;
        this.SpecialDown = false;
        this.StartDown = false;
        this.AnyDown = false;
	}

    /// <summary>
    /// Editor drawing: the joystick's reach as a red wire sphere, and each button collider as a
    /// translucent box in its own color.
    /// </summary>
    public void OnDrawGizmos() {
        if(this.go_analogicBase != null) {
            Gizmos.color = new Color(1, 0, 0, 0.3F);
            Gizmos.DrawWireSphere(this.go_analogicBase.transform.position, this.f_magnitude);
        }

        if(this.collider_punch != null) {
            Gizmos.color = new Color(1, 1, 0, 0.3F);
            Gizmos.DrawCube(this.collider_punch.transform.position, this.collider_punch.size);
        }

        if(this.collider_kick != null) {
            Gizmos.color = new Color(1, 0, 1, 0.3F);
            Gizmos.DrawCube(this.collider_kick.transform.position, this.collider_kick.size);
        }

        if(this.collider_jump != null) {
            Gizmos.color = new Color(0, 1, 1, 0.3F);
            Gizmos.DrawCube(this.collider_jump.transform.position, this.collider_jump.size);
        }

        if(this.collider_special != null) {
            Gizmos.color = new Color(0, 0, 1, 0.3F);
            Gizmos.DrawCube(this.collider_special.transform.position, this.collider_special.size);
        }

        if(this.collider_start != null) {
            Gizmos.color = new Color(0, 1, 0, 0.3F);
            Gizmos.DrawCube(this.collider_start.transform.position, this.collider_start.size);
        }
    }

    /// <summary>
    /// CustomUpdate reparents only while cam_camera is null, so once the camera has been found the
    /// joystick stays detached after this call.
    /// </summary>
    public void RemoveParent() {
        this.gameObject.transform.parent = null;
    }

    /// <summary>
    /// Deactivates the object when hide is true. The sprite tint below is applied in both cases:
    /// white, with alpha taken from GlobalInfo.
    /// </summary>
    public void HideJoystick( bool hide )
    {
        gameObject.SetActive( !hide );
        if (array_spritesAlpha != null)
        {
            foreach (tk2dSprite sprite in array_spritesAlpha)
            {
                sprite.color = new Color(1.0f, 1.0f, 1.0f, GlobalInfo.Instance().GetTransp());
            }
        }
    }

    /// <summary>
    /// Switches between two layouts. With enable true, only the middle-center anchor is shown;
    /// otherwise that anchor is hidden and the other four are shown.
    /// </summary>
    public void EnableJumpDialogButton( bool enable )
    {
        if (enable)
        {
            anchor_lowerLeft.gameObject.SetActive(false);
            anchor_lowerRight.gameObject.SetActive(false);
            anchor_middleCenter.gameObject.SetActive(true);
            anchor_upperCenter.gameObject.SetActive(false);
            anchor_upperLeft.gameObject.SetActive(false);
        }
        else
        {
            anchor_lowerLeft.gameObject.SetActive(true);
            anchor_lowerRight.gameObject.SetActive(true);
            anchor_middleCenter.gameObject.SetActive(false);
            anchor_upperCenter.gameObject.SetActive(true);
            anchor_upperLeft.gameObject.SetActive(true);
        }
    }
}
