/*
 * Flickers a billboard. Start launches an endless coroutine that shows the lit sprite for a random
 * time between f_minTimeToStartBlink and f_maxTimeToStartBlink, then shows off, on and off for
 * f_blinkTime each before lighting again. Before every change it waits while any StageController
 * instance reports a pause or a special in action.
 */
using UnityEngine;
using System.Collections;

public class Outdoor : MonoBehaviour
{
	public tk2dSprite spr_outdoorOn ;
	public tk2dSprite spr_outdoorOff ;

	public float f_minTimeToStartBlink ;
	public float f_maxTimeToStartBlink ;
	public float f_blinkTime ;

	private void Start()
	{
		StartCoroutine(OnOffOutdoor());
	}

	private IEnumerator OnOffOutdoor()
	{
		while (true)
		{
			if (StageController.Instance() != null)
			{
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
				{
					yield return null;
				}
			}
			spr_outdoorOn.gameObject.SetActive(true);
			spr_outdoorOff.gameObject.SetActive(false);
			// A fresh random delay is drawn each cycle, and Random.Range with floats can return
			// either bound.
			yield return new WaitForSeconds(Random.Range(f_minTimeToStartBlink, f_maxTimeToStartBlink));
			if (StageController.Instance() != null)
			{
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
				{
					yield return null;
				}
			}
			spr_outdoorOn.gameObject.SetActive(false);
			spr_outdoorOff.gameObject.SetActive(true);
			yield return new WaitForSeconds(f_blinkTime);
			if (StageController.Instance() != null)
			{
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
				{
					yield return null;
				}
			}
			spr_outdoorOn.gameObject.SetActive(true);
			spr_outdoorOff.gameObject.SetActive(false);
			yield return new WaitForSeconds(f_blinkTime);
			if (StageController.Instance() != null)
			{
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
				{
					yield return null;
				}
			}
			// This last off state leads straight into the lit state at the top of the loop, so
			// each cycle shows two dark flashes.
			spr_outdoorOn.gameObject.SetActive(false);
			spr_outdoorOff.gameObject.SetActive(true);
			yield return new WaitForSeconds(f_blinkTime);
		}
	}
}
