using UnityEngine;

/// <summary>
/// The point CalculateValidPoint settles on, and whether a wall area's limit held the move back.
/// </summary>
public class ValidPoint
{
	public Vector2 v2_point;
	public bool b_inWallLimit;
}
