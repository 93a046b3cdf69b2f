/*
 * Plays the "Logo" animation, stops it when it completes, and replays it once timeToPlay real-time
 * seconds have passed since the last start.
 */
using UnityEngine;

public class LogoMenu : MonoBehaviour
{
	public tk2dSpriteAnimator logo;
	public float timeToPlay;
	
	private float timer = 0.0f;
	
	void Start () 
	{
		//init vars.
		logo = this.GetComponent<tk2dSpriteAnimator>();
		//init animations 
		logo.Play("Logo");
		logo.AnimationCompleted += AnimatorCompleted;
		// Real time keeps the timer running when the time scale is zero.
		timer = Time.realtimeSinceStartup + timeToPlay;
	}
	
	void Update () 
	{

		if(Time.realtimeSinceStartup > timer && !logo.IsPlaying("Logo"))
		{
			logo.Play("Logo");
			timer = Time.realtimeSinceStartup + timeToPlay;
		}	
	
	}
	
	void AnimatorCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{	
		logo.Stop();
	}
}
