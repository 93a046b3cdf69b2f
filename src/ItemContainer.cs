/*
 * Drives a breakable object: each hit steps through damage animations, and the final hit breaks
 * it, releasing a hidden drop item, fading a shadow and destroying the object when an animation
 * completes. Awake hides the drop item and sizes the body collider from the sprite's "item_body"
 * collider definition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemContainer : MonoBehaviour
{
	public tk2dSpriteAnimator 	sprAnim_animator 	= null;
	public ItemCollect			item_dropItem		= null;
	public List<string>	list_brokenStates 	= new List<string>();
	public string 		str_brokenAnimation;
	
	int i_totalHits = 0;
	
	/// <SHADOW CONTAINER>
	public float 	f_timeToHideShadow 	= 0.0f;
	
	public tk2dSprite 	spr_shadow 			= null;
	public GameObject 		go_base 		= null;
	
	public BoxCollider		collider_body 		= null;
	///<SHADOW CONTAINER/>

	bool 	b_break = false;
	void Awake()
	{
		i_totalHits = 0;
		
		if(item_dropItem != null)
		{
			item_dropItem.gameObject.SetActive(false);
		}
		
		foreach(tk2dSpriteColliderDefinition sprColDef in sprAnim_animator.Sprite.CurrentSprite.customColliders)
		{
			if(sprColDef.name == "item_body")
			{
				if(collider_body != null)
				{
					collider_body.size 	 = sprColDef.Size;
					collider_body.center = sprColDef.origin;
				}
			}
		}
	}
	
	public void ReceiveHit()
	{
		i_totalHits++;
		
		// The counter rises first, so entry 0 is never played by a hit: with three states, hits
		// one and two play entries 1 and 2 and hit three breaks; an empty list breaks on the first
		// hit.
		if(i_totalHits < list_brokenStates.Count)
		{
			string finalBrokenAnimation = string.Empty;
			
			finalBrokenAnimation = list_brokenStates[i_totalHits];
			
			if(sprAnim_animator != null)
			{
				if(sprAnim_animator.CurrentClip != null)
				{
					// A clip already playing under that name keeps running instead of restarting.
					if(sprAnim_animator.CurrentClip.name != finalBrokenAnimation)
					{
						sprAnim_animator.Play(sprAnim_animator.GetClipByName(finalBrokenAnimation));
					}
				}
				else
				{
					sprAnim_animator.Play(sprAnim_animator.GetClipByName(finalBrokenAnimation));
				}
			}
		}
		else
		{
			Break();
		}
	}
	
	public void Break()
	{
		// b_break makes later calls do nothing.
		if(!b_break)
		{
			b_break = true;
			this.collider_body.enabled = false;
			if(item_dropItem != null)
			{
				item_dropItem.gameObject.SetActive(true);
				// Detaching the drop item keeps it alive when this GameObject is destroyed.
				item_dropItem.transform.parent = null;
			}
			
			if(sprAnim_animator != null)
			{
				if(sprAnim_animator.CurrentClip != null)
				{
					if(sprAnim_animator.CurrentClip.name != str_brokenAnimation)
					{
						sprAnim_animator.Play(sprAnim_animator.GetClipByName(str_brokenAnimation));
					}
				}
				else
				{
					sprAnim_animator.Play(sprAnim_animator.GetClipByName(str_brokenAnimation));
				}
				
				// Any clip completing after this point destroys the object through EndAnimation.
				sprAnim_animator.AnimationCompleted += EndAnimation;
			}
			
			if(spr_shadow != null)
			{
				StartCoroutine(AlphaShadow());
			}
		}
	}
	
	public IEnumerator AlphaShadow()
	{
		float currentTime = f_timeToHideShadow;
		float currentAlpha = spr_shadow.color.a;
		
		// A zero or negative time hides the shadow at once, without dividing by it.
		if(f_timeToHideShadow <= 0.0f)
		{
			Color finalColor = spr_shadow.color;
			finalColor.a = 0.0f;
			
			spr_shadow.color = finalColor;
			yield break;
		}
		
		while(true)
		{
					    	    
			currentTime -= GlobalUtils.GetFrameTime();
			
			
									
			// Alpha only ever goes down: starting at 0.5 with f_timeToHideShadow 2, it holds until
			// 1 second has passed, then follows the remaining fraction of the time.
			if((currentTime/f_timeToHideShadow) < currentAlpha)
			{
				Color finalColor = spr_shadow.color;
				currentAlpha = (currentTime) / f_timeToHideShadow;
				finalColor.a = currentAlpha;
										
				spr_shadow.color = finalColor;
			}
			
			
			yield return null;
		}
	}
	
	void EndAnimation(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
			Destroy(this.gameObject);
	}
	
	public Vector3 GetBasePosition()
	{
		if(go_base != null)
		{
			return go_base.transform.position;
		}
		
		return this.transform.position;
	}
	
	void OnDrawGizmos()
	{
		Color oldColor = Gizmos.color;
		
			if(collider_body != null)
			{
				
				Gizmos.color   = new Color(0.0f,1.0f,0.0f);
				Gizmos.DrawWireCube(this.transform.position + collider_body.center, collider_body.size);
			
				Gizmos.color   = new Color(0.0f,1.0f,0.0f,0.3f);
				Gizmos.DrawCube(this.transform.position + collider_body.center, collider_body.size);
			}
		
		Gizmos.color   = oldColor;	
	}
}
