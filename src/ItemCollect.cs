/*
 * Runs a pickup's lifetime: after a countdown it blinks its sprite on and off and then destroys
 * its GameObject. Update counts down until blinking starts, DestroyItem starts the blink coroutine
 * once, and both wait while StageController reports a pause or a special in action. The item type,
 * vitality, points and in-use flag are only stored here.
 */
using UnityEngine;
using System.Collections;

public class ItemCollect : MonoBehaviour 
{
	public enum ITEM_TYPE
	{
		FOOD = 0,
		POINTS = 1
	}
	
	public ITEM_TYPE enum_itemType			= ITEM_TYPE.FOOD;
	public BoxCollider	collider_box		= null;
	
	public tk2dSprite	spr_sprite			= null;
	
	public float f_vitality			= 0.0f;
	public int i_points				= 0;
	public float f_timeToKill		= 0.0f;
	public float f_startBlinkAtTime = 0.0f;
	public float f_blinkTime		= 0.0f;
	
	float f_currentTimeToStartBlink = 0.0f;
	float f_currentTimeToDestroy	= 0.0f;
	bool b_destroyElement			= true;
	bool b_inUse					= false;
	
	void Awake()
	{
		f_currentTimeToStartBlink = f_startBlinkAtTime;
		
		// Each custom collider overwrites the box, so the last one listed sets its size and
		// center.
		foreach(tk2dSpriteColliderDefinition sprColDef in spr_sprite.CurrentSprite.customColliders)
		{
			collider_box.size 	 = sprColDef.Size;
			collider_box.center = sprColDef.origin;
		}
	}
	
	void Update()
	{
		if(StageController.Instance() != null)
		if(StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction() == true)
			return;
		
		// b_destroyElement stays true until DestroyItem runs, so the countdown stops once blinking
		// starts.
		if(b_destroyElement)
		{
			f_currentTimeToStartBlink -= GlobalUtils.GetFrameTime();
			
			
			if(f_currentTimeToStartBlink <= 0.0f)
			{
				DestroyItem(f_timeToKill);
			}
		}
	}
	
	public void SetItemInUse(bool inUse)
	{
		b_inUse = inUse;
	}
	
	public bool GetItemInUse()
	{
		return b_inUse;
	}
	
	/// <summary>
	/// Once the routine is running, later calls only reset the remaining time.
	/// </summary>
	public void DestroyItem(float time)
	{
		if(b_destroyElement == true)
		{
			b_destroyElement = false;
			StartCoroutine(DestroyRoutine(time));
		}
		else
		{
			f_currentTimeToDestroy = time;
		}
	}
	
	IEnumerator DestroyRoutine(float timeToDestroy)
	{
		f_currentTimeToDestroy = timeToDestroy;
		while(true)
		{
			/// Stage Controller Control
			if(StageController.Instance() != null)
			{
				while(StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction() == true)
				{
					yield return null;
				}
			}
			
			spr_sprite.gameObject.SetActive(!spr_sprite.gameObject.activeSelf);
			
			// Each blink takes off the time it waits: f_blinkTime, and at least one frame.
			f_currentTimeToDestroy -= Mathf.Max(f_blinkTime, GlobalUtils.GetFrameTime());

			yield return new WaitForSeconds(f_blinkTime);
			
			// With f_timeToKill 1 and f_blinkTime 0.25, four toggles happen before the object is
			// destroyed.
			if(f_currentTimeToDestroy <= 0.0f)
				break;
		}
		
		Destroy(this.gameObject);
	}
	
	void OnDrawGizmos()
	{
		Color oldColor = Gizmos.color;
		foreach(tk2dSpriteColliderDefinition sprColDef in spr_sprite.CurrentSprite.customColliders)
		{
			Gizmos.color   = new Color(0.27f,0.0f,1.0f);
			Gizmos.DrawWireCube(this.transform.position + sprColDef.origin, sprColDef.Size);
			
			Gizmos.color   = new Color(0.27f,0.0f,1.0f, 0.3f);
			Gizmos.DrawCube(this.transform.position + sprColDef.origin, sprColDef.Size);
			
			// Only the first custom collider is drawn.
			break;
		}
		Gizmos.color   = oldColor;	
	}
}
