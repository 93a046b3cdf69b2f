using UnityEngine;

/// <summary>
/// While b_forceStopInSpecial is set (someone's special is playing), the tk2dSpriteAnimator on this
/// object stays paused; once it is cleared, the animation plays on from where it stopped.
/// </summary>
public class StopAnimations : MonoBehaviour
{
	public bool b_forceStopInSpecial;

	private tk2dSpriteAnimator sprAnim_anim;
	private bool b_pausedHere;

	void Awake()
	{
		sprAnim_anim = GetComponent<tk2dSpriteAnimator>();
	}

	void Update()
	{
		if(b_forceStopInSpecial)
		{
			if(!sprAnim_anim.Paused)
			{
				sprAnim_anim.Pause();
				b_pausedHere = true;
			}
		}
		else if(b_pausedHere)
		{
			sprAnim_anim.Resume();
			b_pausedHere = false;
		}
	}
}
