/*
 * Plays a named tk2d clip as one step in an event chain, optionally mirroring the sprite first. It
 * reports completion at one of three points: at once, when the clip ends, or when a frame tagged
 * "EndEvent" fires. Both StartEvent overloads run the same steps and differ only in what they pass
 * to the base class. CompleteEvent then runs child events if there are any, and otherwise notifies
 * end listeners. The animator callbacks unsubscribe themselves and complete the event only if it
 * was not already completed at start.
 */
using UnityEngine;

public class AnimationEvent : EventBase {
	
	public tk2dSpriteAnimator sprAnim_animator = null;
	public string str_animationName = null;
	
	public bool b_flipSprite = false;
	public bool b_endAnimationsFinishEvent = false;
	public bool b_triggerAnimationFinishEvent = false;
	
	/// <summary>
	/// Does nothing while GetEventInAction is true, so a repeated start cannot play the clip or
	/// subscribe a callback twice.
	/// </summary>
	public override void StartEvent (ExecutionEventsController eventsController) {
		
		if (!GetEventInAction()) {
			
			base.StartEvent (eventsController);
			
			CallStartEventListeners();
			
			if (sprAnim_animator != null) {
				
				float f_scaleX = sprAnim_animator.Sprite.scale.x;
				
				// Negates the current x scale rather than setting a sign, so each start toggles
				// it: 1 becomes -1, and a second start turns -1 back to 1. The flip and the
				// activation happen even when playing is not authorized.
				if (b_flipSprite) {
					f_scaleX = -f_scaleX;
				}
				
				sprAnim_animator.Sprite.scale = new Vector3(f_scaleX, sprAnim_animator.Sprite.scale.y, sprAnim_animator.Sprite.scale.z);
				
				sprAnim_animator.gameObject.SetActive(true);
				
				if (PlayerAnimation.AuthorizePlayAnimation(sprAnim_animator, str_animationName)) {
					sprAnim_animator.Play (str_animationName);
					// Only one completion path is wired. The clip-end flag wins over the
					// frame-event flag, and with neither set the event completes only through
					// b_goToNextEventAfterStart.
					if (b_endAnimationsFinishEvent) {
						sprAnim_animator.AnimationCompleted += new System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(CompleteAnimDelegate);
					} else if (b_triggerAnimationFinishEvent) {
						sprAnim_animator.AnimationEventTriggered += new System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int>(AnimationTrigger);
					}
				}
			}
			
			if (b_goToNextEventAfterStart) {
				CompleteEvent();
			}
		}
	}
	
	/// <summary>
	/// Runs the same steps as the overload above, so a change to one must be made in both.
	/// </summary>
	public override void StartEvent (EventBase eventBase) {
		if (!GetEventInAction()) {
			base.StartEvent(eventBase);
			
			CallStartEventListeners();
			
			if (sprAnim_animator != null) {
				
				float f_scaleX = sprAnim_animator.Sprite.scale.x;
				
				if (b_flipSprite) {
					f_scaleX = -f_scaleX;
				}
				
				sprAnim_animator.Sprite.scale = new Vector3(f_scaleX, sprAnim_animator.Sprite.scale.y, sprAnim_animator.Sprite.scale.z);
				
				sprAnim_animator.gameObject.SetActive(true);
				
				if (PlayerAnimation.AuthorizePlayAnimation(sprAnim_animator, str_animationName)) {
					sprAnim_animator.Play (str_animationName);
					if (b_endAnimationsFinishEvent) {
						sprAnim_animator.AnimationCompleted += new System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(CompleteAnimDelegate);
					} else if (b_triggerAnimationFinishEvent) {
						sprAnim_animator.AnimationEventTriggered += new System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int>(AnimationTrigger);
					}
				}
			}
			
			if (b_goToNextEventAfterStart) {
				CompleteEvent();
			}
		}
	}
	
	public override void CompleteEvent () {
		if (list_eventsChildren.Count > 0) {
			StartCoroutine(ChildEventsInExecution());
		} else {
			CallEndEventListeners();
		}
	}
	
	public void CompleteAnimDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
		// Removing a newly built delegate works because delegates compare equal by target and
		// method, so the handler detaches after its first call.
		sprAnim_animator.AnimationCompleted -= new System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(CompleteAnimDelegate);
		// When the event was already completed at start, the end of the clip only detaches the
		// handler.
		if (!b_goToNextEventAfterStart) {
			CompleteEvent();
		}
	}
	
	public void AnimationTrigger(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNum) {
		// Unsubscribes only on the EndEvent frame, so earlier tagged frames leave it listening and a
		// looping or replayed clip cannot complete the event again.
		if (clip.GetFrame(frameNum).eventInfo == "EndEvent") {
			sprAnim_animator.AnimationEventTriggered -= new System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int>(AnimationTrigger);
		}
		tk2dSpriteAnimationFrame frame = clip.GetFrame(frameNum);
		if (frame.eventInfo == "EndEvent" && !b_goToNextEventAfterStart) {
			CompleteEvent();
		}
	}
}
