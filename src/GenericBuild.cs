using System.Collections;
using UnityEngine;

public class GenericBuild : MonoBehaviour
{
	public ParticleSystem sparks;
	public bool blink;
	public GameObject door ;
	private tk2dCamera mainCamera ;
	public float timeToBreak ;
	public AudioSource lamp ;

	private void Start()
	{
		mainCamera = FindObjectOfType<tk2dCamera>();
		sparks.enableEmission = false ;
		// Converts the inspector value into an absolute realtime deadline, the current realtime
		// plus the value scaled by a random factor from 1 to 2; it is overwritten at Start, so the
		// field no longer holds the configured value.
		timeToBreak = Time.realtimeSinceStartup + (timeToBreak + (timeToBreak * Random.value)) ;
		StartCoroutine(Emit());
	}

	private IEnumerator Emit()
	{
		mainCamera = StageController.Instance().camControl_camera.cam_mainCamera ;
		if (blink)
		{
			if (mainCamera != null)
			{
				// The break countdown only begins once the sparks are on screen.
				while (!sparks.renderer.IsVisibleFrom(mainCamera.camera))
				{
					yield return null;
				}
			}

			while (timeToBreak > Time.realtimeSinceStartup)
			{
				float random = Random.value;
				// Each frame the door is lit with 70% chance, giving a flicker until the deadline.
				if (random < 0.7)
				{
					door.SetActive(true);
				}else{
					door.SetActive(false);
				}
				yield return null;
			}

			// One-shot break: sparks and lamp sound fire once, the door goes dark for good.
			sparks.enableEmission = true ;
			lamp.Play();
			sparks.Play();
			door.SetActive(false);
			yield return new WaitForSeconds(0.5f) ;
			sparks.enableEmission = false ;
		}
	}
}
