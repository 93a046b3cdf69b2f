/*
 * Projects the front face of a box collider into world space and stores two opposite corners as a
 * 2D rectangle.
 */
using System;
using UnityEngine;

[Serializable]
public class WallArea : AABBObject
{
    public WallArea()
    {
    }

	public void FillFromCollider( Transform transform, BoxCollider collider )
	{
		if( collider == null ){ return; }

		// For example, center zero, size (2,4,1) and an unrotated, unscaled object at (3,0,0) give
		// lower-left (2,-2) and upper-right (4,2), and z is dropped.
		SetLowerLeftPoint( new Vector2( transform.TransformPoint( collider.center + new Vector3( -collider.size.x, -collider.size.y, -collider.size.z ) * 0.5f).x, transform.TransformPoint( collider.center + new Vector3( -collider.size.x, -collider.size.y, -collider.size.z ) * 0.5f).y ) );
		SetUpperRighPoint( new Vector2( transform.TransformPoint( collider.center + new Vector3( collider.size.x, collider.size.y, -collider.size.z ) * 0.5f).x, transform.TransformPoint( collider.center + new Vector3( collider.size.x, collider.size.y, -collider.size.z ) * 0.5f).y ) );
	}
}
