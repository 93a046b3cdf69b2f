// The players' on-screen controls (built in scene 0, kept across scenes) and the host's finger on the stick.
using UnityEngine;

public static class Stick
{
	public const int TapFinger = 0;
	static readonly Vector2[] fingerAt = new Vector2[3];
	static readonly bool[] fingerDown = new bool[3];

	/// <summary>
	/// A player's controls: the stick (a knob on its own raycast layer, dragged through DragAndDropObject),
	/// the buttons under the camera anchors, half a unit in front of a controls camera of their own that outlives the scenes.
	/// </summary>
	public static Joystic_Mobile Build(int player)
	{
		string suffix = player == 1 ? "" : "P2";
		GameObject root = Scenes.Obj("Joystick_P" + player, null, 0f, 0f, -9.5f);
		tk2dCamera cam = ControlsCamera();
		Joystic_Mobile stick = root.AddComponent<Joystic_Mobile>();
		stick.cam_camera = cam;
		stick.anchor_lowerLeft = Anchor(root, "LowerLeft", tk2dCameraAnchor.Anchor.LowerLeft);
		stick.anchor_lowerRight = Anchor(root, "LowerRight", tk2dCameraAnchor.Anchor.LowerRight);
		stick.anchor_middleCenter = Anchor(root, "MiddleCenter", tk2dCameraAnchor.Anchor.MiddleCenter);
		stick.anchor_upperLeft = Anchor(root, "UpperLeft", tk2dCameraAnchor.Anchor.UpperLeft);
		stick.anchor_upperCenter = Anchor(root, "UpperCenter", tk2dCameraAnchor.Anchor.UpperCenter);
		stick.anchor_middleCenter.gameObject.SetActive(false);

		float x = player == 1 ? 1f : 3f;
		tk2dSprite pad = Scenes.Sprite("StickPad", stick.anchor_lowerLeft.transform, "stick_pad", 1f, x, 1f);
		pad.gameObject.layer = LayerMask.NameToLayer("AnalogicOut" + suffix);
		Scenes.Add<BoxCollider>(pad.gameObject, b => b.size = new Vector3(2f, 2f, 1f));
		stick.go_analogicBase = Scenes.Sprite("AnalogBase", stick.anchor_lowerLeft.transform, "stick_base", 1f, x, 1f).gameObject;
		tk2dSprite knob = Scenes.Sprite("AnalogCircle", stick.anchor_lowerLeft.transform, "stick_knob", 1f, x, 1f);
		knob.gameObject.layer = LayerMask.NameToLayer("Analogic" + suffix);
		Scenes.Add<BoxCollider>(knob.gameObject, b => b.size = new Vector3(0.5f, 0.5f, 1f));
		stick.go_analogicCircle = knob.gameObject;
		stick.f_magnitude = 0.5f;
		stick.f_xZone = 0.2f;
		stick.f_yZone = 0.2f;
		stick.ddo_dragAndDrop = Scenes.Add<DragAndDropObject>(root, d =>
		{
			d.cam_camera = cam;
			d.str_analogicLayer = "Analogic" + suffix;
			d.str_analogicOutLayer = "AnalogicOut" + suffix;
		});

		Transform buttons = stick.anchor_lowerRight.transform;
		stick.collider_punch = Button("Punch", buttons, -1f, 1f);
		stick.collider_kick = Button("Kick", buttons, -2f, 1f);
		stick.collider_jump = Button("Jump", buttons, -1f, 2f);
		stick.collider_special = Button("Special", buttons, -2f, 2f);
		stick.collider_start = Button("Start", stick.anchor_upperCenter.transform, 0f, -0.5f);
		stick.array_spritesAlpha = root.GetComponentsInChildren<tk2dSprite>(true);
		return stick;
	}

	static tk2dCameraAnchor Anchor(GameObject root, string name, tk2dCameraAnchor.Anchor point)
	{
		return Scenes.Add<tk2dCameraAnchor>(Scenes.Obj("Anchor_" + name, root.transform), a => a.AnchorPoint = point);
	}

	static BoxCollider Button(string name, Transform parent, float x, float y)
	{
		tk2dSprite s = Scenes.Sprite("Btn_" + name, parent, "btn_" + name.ToLowerInvariant(), 1f, x, y);
		return Scenes.Add<BoxCollider>(s.gameObject);
	}

	/// <summary>The camera the controls are seen through: away from the stage, kept across scenes.</summary>
	static tk2dCamera ControlsCamera()
	{
		GameObject go = GameObject.Find("ControlsCamera");
		if (go == null)
		{
			go = Scenes.Obj("ControlsCamera", null, 1000f, 0f, -10f);
			Object.DontDestroyOnLoad(go);
			go.AddComponent<Camera>();
			go.AddComponent<tk2dCamera>();
		}
		return go.GetComponent<tk2dCamera>();
	}

	/// <summary>
	/// A finger held on the player's stick and dragged: it comes down on the knob (one frame),
	/// then moves to the stick's edge in that direction; "none" lifts it at the centre.
	/// </summary>
	public static void Move(int player, string direction)
	{
		Joystic_Mobile stick = Controls(player);
		Camera cam = stick.cam_camera.camera;
		Vector3 center = stick.go_analogicBase.transform.position;
		if (direction == "none")
		{
			// The finger lets the knob go back to the centre as it lifts.
			if (fingerDown[player]) Input.SetTouch(player, cam.WorldToScreenPoint(center), Vector2.zero, TouchPhase.Ended);
			fingerDown[player] = false;
			return;
		}
		Vector2 dir = Direction(direction);
		if (!fingerDown[player])
		{
			fingerAt[player] = cam.WorldToScreenPoint(center);
			Input.SetTouch(player, fingerAt[player], Vector2.zero, TouchPhase.Began);
			fingerDown[player] = true;
			Engine.Step();
		}
		Vector2 to = cam.WorldToScreenPoint(center + (Vector3)(dir.normalized * stick.f_magnitude));
		Input.SetTouch(player, to, to - fingerAt[player], TouchPhase.Moved);
		fingerAt[player] = to;
	}

	/// <summary>The on-screen controls of player 1 or 2, as GlobalInfo holds them.</summary>
	public static Joystic_Mobile Controls(int player)
	{
		UserInputKeys keys = player == 1 ? GlobalInfo.Instance().GetPlayer1InputKeys() : GlobalInfo.Instance().GetPlayer2InputKeys();
		return keys.joystick_mobile;
	}

	static Vector2 Direction(string d)
	{
		switch (d)
		{
			case "left": return new Vector2(-1, 0);
			case "right": return new Vector2(1, 0);
			case "up": return new Vector2(0, 1);
			case "down": return new Vector2(0, -1);
			case "upleft": case "up-left": return new Vector2(-1, 1);
			case "upright": case "up-right": return new Vector2(1, 1);
			case "downleft": case "down-left": return new Vector2(-1, -1);
			case "downright": case "down-right": return new Vector2(1, -1);
			default: throw new System.ArgumentException(d);
		}
	}
}
