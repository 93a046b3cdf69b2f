/*
 * Holds state shared by AI fighters built on the player input class. This covers the current
 * target, the hunt, stay, dodge, void and walk-back flags (others read them, while only subclasses
 * set them), shared distance and time tuning, and a dodge permission flag. A subclass such as
 * AllejoEnemy writes button presses from NoUserUpdateInput and tracks its quarry through
 * GetTarget, SetTarget and ClearTarget.
 */
using UnityEngine;

public class Enemy : PlayerInput 
{
	/// <summary>
	/// Idle interval in seconds between plan rerolls in the subclass.
	/// </summary>
	protected const float f_baseTimeToChangeAction = 0.3f;
	public PlayerController controller_this;

	#region Variables
	private Target targ_target;
	private bool b_inHunt;
	private bool b_inStayTime;
	private bool b_inDodge;
	private bool b_inVoid;
	private bool b_walkBack;
	protected float f_currentTimeToChangeAction;
	#endregion
	
	//Offsets en X
	public float f_targetKODistance = 2.0f;
	public float f_dodgeDistance = 1.2f;
	
	//Offsets en Y
	public float f_dodgeLaneMargin = 0.3f;
	public float f_maxDodgeTime = 1.0f;
	
	//Distancia en X
	public float f_voidDodgeDistance = 1.2f;
	public float f_voidHuntDistance = 1.7f;
	
	//Distancia en Y
	public float f_voidMargin = 0.4f;

	//Tiempos
	public float f_stayTime = 0.5f;
	
	private bool b_enabledIA = true;


	/// <summary>
	/// Cleared when a dodge roll is spent and set again by the subclass, so each permission allows
	/// one roll.
	/// </summary>
	private bool b_authorizeNewDodgeActionTest = true;
	
	public void SetTarget(Target target)
	{
		targ_target = target;
	}
	
	public Target GetTarget()
	{
		if(targ_target == null)
			return null;
		return targ_target;
	}

	public PlayerController GetPlayerController()
	{
		return controller_this;
	}
	
	public bool InHunt
	{
		get {return b_inHunt;}
		protected set {b_inHunt = value;}
	}
	
	public bool InDodge
	{
		get {return b_inDodge;}
		protected set {b_inDodge = value;}
	}
	
	public bool InStay
	{
		get {return b_inStayTime;}
		protected set {b_inStayTime = value;}
	}

	public bool InVoid
	{
		get {return b_inVoid;}
		protected set {b_inVoid = value;}
	}

	public bool InWalkBack
	{
		get {return b_walkBack;}
		protected set {b_walkBack = value;}
	}

	protected bool AuthorizeNewDodgeTest()
	{
		return b_authorizeNewDodgeActionTest;
	}

	protected void SetAuthorizeNewDodgeAction(bool authorize)
	{
		b_authorizeNewDodgeActionTest = authorize;
	}

	/// <summary>
	/// Calls RemoveEnemy on the target first, then drops the reference and marks the fighter as in
	/// the void. With no target, only the reference and flag change.
	/// </summary>
	public void ClearTarget()
	{
		if(GetTarget() != null)
		{
			GetTarget().RemoveEnemy(this);
		}
		SetTarget(null);
		InVoid = true;
	}
}
