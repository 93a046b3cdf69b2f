using UnityEngine;

/// <summary>
/// An object the camera shake moves: how far it is displaced and how fast it shakes.
/// </summary>
[System.Serializable]
public class ShakeItem
{
	public GameObject go_shakeObject;
	public float f_shakeDisplacement;
	public float f_shakeVelocity;
}
