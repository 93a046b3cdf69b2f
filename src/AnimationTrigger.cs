/*
 * Plays a named clip on a tk2d animator, either at scene start or when the base trigger reports
 * the object in range or in view. After a one-shot clip ends, or after a loop has run for
 * f_timeInTheLoop, it waits f_delayTimeToNextAnimation and then calls the next trigger's
 * PlayAnimation, so triggers can form a chain. Both waits count only frames in which the stage is
 * neither paused nor running a special.
 */
using UnityEngine;
using System.Collections;

public class AnimationTrigger : EnvironmentEventTrigger {
	
	public tk2dSpriteAnimator sprAnim_animator = null;
	public string str_animationName = null;
	
	public AnimationTrigger trigger_nextAnimation = null;
	
	public bool b_startWithAnimation = false;
	public bool b_singleAnimation = false;
	public bool b_loopAnimation = false;
	
	public float f_timeInTheLoop = 0.0f;
	public float f_delayTimeToNextAnimation = 0.0f;
	
	void Start () {
		if (b_startWithAnimation) {
			PlayAnimation();
		}
	}
	
	/// <summary>
	/// Skipped for triggers that already started with the scene, so entering range does not restart
	/// them.
	/// </summary>
	protected override void InRange () {
		if (!b_startWithAnimation) {
			PlayAnimation();
		}
	}
	
	protected override void InCameraFrustom() {
		if (!b_startWithAnimation) {
			PlayAnimation();
		}
	}
	
	public void PlayAnimation() {
		// Replays only when a different clip is current, so re-entering range does not restart a
		// clip that is already playing. When there is no current clip, the named clip always
		// plays.
		if (sprAnim_animator.CurrentClip != null) {
			if (sprAnim_animator.CurrentClip.name != str_animationName) {
				sprAnim_animator.Play (sprAnim_animator.GetClipByName(str_animationName));
			}
		} else {
			sprAnim_animator.Play (sprAnim_animator.GetClipByName(str_animationName));
		}
		
		// With neither flag set, the clip plays but the chain stops here.
		if (b_singleAnimation) {
			sprAnim_animator.AnimationCompleted += new System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(EndAnimationListener);
		} else if (b_loopAnimation) {
			StartCoroutine(LoopAnimation());
		}
	}
	
	private void EndAnimationListener(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		sprAnim_animator.AnimationCompleted -= new System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(EndAnimationListener);
		StartCoroutine(DelayToNextAnimation());
	}
	
	private IEnumerator LoopAnimation() {
		// Counts down by GlobalUtils.GetFrameTime on each unpaused frame. A value of zero or less
		// skips straight to the delay.
		float f_currentTime = f_timeInTheLoop;
		
		while (f_currentTime > 0) {
			
			if (StageController.Instance() != null) {
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction()) {
					yield return null;
				}
			}
			
			f_currentTime -= GlobalUtils.GetFrameTime();
			yield return null;
		}
		
		StartCoroutine(DelayToNextAnimation());
	}
	
	private IEnumerator DelayToNextAnimation() {
		float f_currentTime = f_delayTimeToNextAnimation;
		
		while (f_currentTime > 0) {
			
			if (StageController.Instance() != null) {
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction()) {
					yield return null;
				}
			}
			
			f_currentTime -= GlobalUtils.GetFrameTime();
			yield return null;
		}
		
		if (trigger_nextAnimation != null) {
			trigger_nextAnimation.PlayAnimation();
		}
	}
}
