using UnityEngine;

/// <summary>
/// A stretch of the bridge: the sky and cloud sprites fade out as the camera goes from go_start to go_end.
/// </summary>
[System.Serializable]
public class BackGroundTransition
{
	public GameObject go_start;
	public GameObject go_end;
	public tk2dSprite spr_sky;
	public tk2dSprite spr_cloud;
}
