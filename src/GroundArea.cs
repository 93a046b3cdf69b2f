/*
 * Adds four direction flags, unread here, to AABBObject and fills its corners from a BoxCollider.
 */
using UnityEngine;

[System.Serializable]
public class GroundArea : AABBObject
{
	public bool b_enableUp		= false;
	public bool b_enableDown	= false;
	public bool b_enableRight	= false;
	public bool b_enableLeft	= false;
	
	public void FillFromCollider(Transform transform, BoxCollider collider)
	{
		// A null collider leaves the corners as they were.
		if(collider == null)
			return;
		
		// Corners are the collider's local min corner and its +x,+y corner on the same -z face,
		// transformed to world space with only x and y kept.
		SetLowerLeftPoint(new Vector2(transform.TransformPoint(collider.center + (new Vector3(-collider.size.x, -collider.size.y, -collider.size.z) * 0.5f)).x,transform.TransformPoint(collider.center + (new Vector3(-collider.size.x, -collider.size.y, -collider.size.z) * 0.5f)).y));
		SetUpperRighPoint(new Vector2(transform.TransformPoint(collider.center + (new Vector3(collider.size.x, collider.size.y, -collider.size.z) * 0.5f)).x,transform.TransformPoint(collider.center + (new Vector3(collider.size.x, collider.size.y, -collider.size.z) * 0.5f)).y));
	}
}
