/*
 * Runs a rat along waypoints when it enters the camera view and hides it when it leaves. Run flips
 * it around Y, waits 0.2 seconds, starts the run animation and sound, then visits the path points
 * in order while waiting out pauses and specials. It deactivates the rat after the last point, and
 * an empty path deactivates it at once.
 */
using System.Collections;
using UnityEngine;

public class Rat : EnvironmentEventTrigger
{
	public GameObject[] path ;
	public tk2dSpriteAnimator animator ;
	public float speed ;
	public AudioSource audioSource ;

	protected override void InCameraFrustom()
	{
		StartCoroutine(Run()) ;
	}

	protected override void OutCameraFrustom()
	{
		gameObject.SetActive(false);
	}

	private IEnumerator Run()
	{
		transform.Rotate(new Vector3(0, 180, 0));
		yield return new WaitForSeconds(0.2f);
		int index = 0;
		animator.Play("Run");
		audioSource.Play();

		while (index < path.Length)
		{
			if (StageController.Instance() != null)
			{
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
				{
					yield return null;
				}
			}
			Vector3 diff = path[index].transform.position - transform.position ;
			// Moves a speed step each frame without deltaTime, cut short at the point so it never
			// overshoots it.
			Vector3 desiredVelocity = diff.normalized * Mathf.Min(speed, diff.magnitude) ;
			
			desiredVelocity += transform.position ;
			transform.position = new Vector3(desiredVelocity.x, desiredVelocity.y, desiredVelocity.z) ;
			// This test uses the distance measured before this frame's move, so reaching a point
			// costs one extra frame before the next index.
			if (diff.magnitude <= 0.01f)
			{
				index++;
			}
			
			yield return null;
		}

		gameObject.SetActive(false);
	}
}
