/*
 * Holds an axis-aligned rectangle in the XY plane as lower-left and upper-right corners, and also
 * keeps the corners from before their last change. The containment, clamping and ejection methods
 * read the current corners through the getters. GetOutSidePointBasedInColliderDif compares the
 * current corners with the previous ones to push a point out by as far as the box grew, so the
 * setters must be called whenever the box moves or resizes.
 */
using UnityEngine;

public class AABBObject
{
	#region PRIVATE MEMBERS
	
	Vector2 v2_lowerLeftPoint 	= new Vector2();
	Vector2 v2_upperRightPoint 	= new Vector2();
	
	/// <summary>
	/// Corners from before the most recent change; both stay at zero until a setter changes a
	/// corner.
	/// </summary>
	Vector2 v2_lastLowerLeftPoint 	= new Vector2();
	Vector2 v2_lastUpperRightPoint 	= new Vector2();
	
	/// <summary>
	/// Not read by any method.
	/// </summary>
	float f_margin = 0.01f;
	
	#endregion
	
	#region PUBLIC METHODS
	
	#region INSIDE CHECK
	/// <summary>
	/// Edges count as inside: for box (0,0)-(10,5), both (10,5) and (0,2) return true.
	/// </summary>
	public bool CheckPointInsideObject(Vector2 point)
	{
		if(point.x >= v2_lowerLeftPoint.x &&
		   point.x <= v2_upperRightPoint.x &&
		   point.y >= v2_lowerLeftPoint.y &&
		   point.y <= v2_upperRightPoint.y)
		{
			return true;
		}
		
		return false;
	}
	
	public bool CheckAABBObjectInsideObject(AABBObject obj)
	{
		if(CheckPointInsideObject(obj.GetLowerLeftPoint()) ||
		   CheckPointInsideObject(obj.GetUpperRightPoint()) ||
		   CheckPointInsideObject(obj.GetLowerRightPoint()) ||
		   CheckPointInsideObject(obj.GetUpperLeftPoint()))
		{
			return true;
		}
		
		return false;
	}
	#endregion
	
	#region POINT METHODS
	
	/// <summary>
	/// Clamps each axis on its own into the box: with box (0,0)-(10,5), point (12,-3) becomes
	/// (10,0), and an inside point comes back unchanged.
	/// </summary>
	public Vector2 GetLimitPointInsideObject(Vector2 point)
	{
		Vector2 outPoint 	= point; 
		if(point.x < GetLowerLeftPoint().x)
		{
			outPoint.x = GetLowerLeftPoint().x;
		}
		else if(point.x > GetUpperRightPoint().x)
		{
			outPoint.x = GetUpperRightPoint().x;
		}
		
		if(point.y < GetLowerLeftPoint().y)
		{
			outPoint.y = GetLowerLeftPoint().y;
		}
		else if(point.y > GetUpperRightPoint().y)
		{
			outPoint.y = GetUpperRightPoint().y;
		}
		
		return outPoint;
	}
	
	public Vector2 GetOutSidePointBasedInColliderDif(Vector2 internalPoint)
	{
		Vector2 outPoint = internalPoint;
		if(!CheckPointInsideObject(internalPoint))
		{
			return outPoint;
		}
		
		Vector2 tempPoint = outPoint;
		
		bool isRight 	= false;
		bool isLeft 	= false;
		bool isUp 		= false;
		bool isBottom 	= false;
		
		// An inside point beyond the previous box on an axis means the box grew over it on that
		// side; x and y are judged separately.
		if(internalPoint.x > v2_lastUpperRightPoint.x)
		{
			isRight = true;
		}
		else if(internalPoint.x < v2_lastLowerLeftPoint.x)
		{
			isLeft = true;
		}
		
		if(internalPoint.y > v2_lastUpperRightPoint.y)
		{
			isUp = true;
		}
		else if(internalPoint.y < v2_lastLowerLeftPoint.y)
		{
			isBottom = true;
		}
		
		
		if(isLeft || isRight || isUp || isBottom)
		{
			if(isRight)
			{
				// The point moves by as far as that edge moved: last box (0,0)-(10,5), now
				// (0,0)-(12,5), and point (11,2) give isRight, difX 2 and tempPoint (13,2), which
				// lies outside and is kept.
				float difX = Mathf.Abs(GetUpperRightPoint().x - v2_lastUpperRightPoint.x);
				tempPoint.x += difX;
			}
			else if(isLeft)
			{
				float difX = Mathf.Abs(GetLowerLeftPoint().x - v2_lastLowerLeftPoint.x);
				tempPoint.x -= difX;
			}
			
			if(isUp)
			{
				float difY = Mathf.Abs(GetUpperRightPoint().y - v2_lastUpperRightPoint.y);
				tempPoint.y += difY;
			}
			else if(isBottom)
			{
				float difY = Mathf.Abs(GetLowerLeftPoint().y - v2_lastLowerLeftPoint.y);
				tempPoint.y -= difY;
			}
			
			outPoint = GetLimitPointOutSideObject(tempPoint, internalPoint);
		}
		else
		{
			outPoint = EjectPoint(tempPoint);
		}

		return outPoint;
	}
	
	
	/// <summary>
	/// Builds two candidates that each take one coordinate from lastOutSidePoint and the other from
	/// internalPoint, keeping those outside the box; if both qualify the one nearer
	/// lastOutSidePoint wins, pointX on a tie, and if neither does, lastOutSidePoint is returned.
	/// </summary>
	public Vector2 GetLimitPointOutSideObject(Vector2 lastOutSidePoint, Vector2 internalPoint)
	{
		Vector2 outPoint = lastOutSidePoint;
		
		Vector2 pointX = new Vector2(lastOutSidePoint.x, internalPoint.y);
		Vector2 pointY = new Vector2(internalPoint.x, lastOutSidePoint.y);
		
		bool pointXOk = !CheckPointInsideObject(pointX);
		bool pointYOk = !CheckPointInsideObject(pointY);
		
		if(pointXOk && pointYOk)
		{
			float distanceX = Vector2.Distance(lastOutSidePoint, pointX);
			float distanceY = Vector2.Distance(lastOutSidePoint, pointY);
			
			outPoint = pointX;
			
			if(distanceY < distanceX)
			{
				outPoint = pointY;
			}
		}
		else if(pointXOk)
		{
			outPoint = pointX;
		}
		else if(pointYOk)
		{
			outPoint = pointY;
		}
		
		return outPoint;
	}
	
	/// <summary>
	/// Snaps the point onto the nearest edge along one axis: box (0,0)-(10,5) and point (9,2) give
	/// up 3, down 2, right 1, left 9, so (10,2).
	/// </summary>
	public Vector2 EjectPoint(Vector2 point)
	{
		float distUp		= Vector2.Distance(point, new Vector2(point.x, GetUpperRightPoint().y));
		float distDown		= Vector2.Distance(point, new Vector2(point.x, GetLowerLeftPoint().y));
		float distRight		= Vector2.Distance(point, new Vector2(GetUpperRightPoint().x, point.y));
		float distLeft		= Vector2.Distance(point, new Vector2(GetLowerLeftPoint().x, point.y));
		
		float dist = Mathf.Min(Mathf.Min(Mathf.Min(distUp, distDown), distRight), distLeft);
		
		Vector2 outPoint = point;
		
		if(dist == distUp)
		{
			outPoint = new Vector2(point.x, GetUpperRightPoint().y);
		}
		else if(dist == distDown)
		{
			outPoint = new Vector2(point.x, GetLowerLeftPoint().y);
		}
		else if(dist == distRight)
		{
			outPoint = new Vector2(GetUpperRightPoint().x, point.y);
		}
		else
		{
			outPoint = new Vector2(GetLowerLeftPoint().x, point.y);
		}
		
		return outPoint;
	}
	#endregion
	
	#region SET AND RESET METHODS
	public bool CheckAABBDimensions(AABBObject obj)
	{
		if(GetLowerLeftPoint() == obj.GetLowerLeftPoint() && GetUpperRightPoint() == obj.GetUpperRightPoint())
		{
			return true;	
		}
		return false;
	}
	
	
	/// <summary>
	/// The previous corner changes only when the value really changes, so setting the same point
	/// again keeps the older value for GetOutSidePointBasedInColliderDif.
	/// </summary>
	public void SetLowerLeftPoint(Vector2 point)
	{
		if(v2_lowerLeftPoint != point)
		{
			v2_lastLowerLeftPoint = v2_lowerLeftPoint;
		}
		v2_lowerLeftPoint = point;
	}
	
	public void SetUpperRighPoint(Vector2 point)
	{
		if(v2_upperRightPoint != point)
		{
			v2_lastUpperRightPoint = v2_upperRightPoint;
		}
		v2_upperRightPoint = point; 
	}
	

	
	#endregion
	
	#region GET METHODS
	public Vector2 GetLowerLeftPoint()
	{
		return v2_lowerLeftPoint;
	}
	
	public Vector2 GetUpperLeftPoint()
	{
		return new Vector2(GetLowerLeftPoint().x, GetUpperRightPoint().y);
	}
	
	public Vector2 GetLowerRightPoint()
	{
		return new Vector2(GetUpperRightPoint().x, GetLowerLeftPoint().y);
	}
	
	public Vector2 GetUpperRightPoint()
	{
		return v2_upperRightPoint;
	}
	#endregion
	
	#endregion
}
