/*
 * Blinks two logos. Start runs an endless coroutine that waits out pauses and specials, then flips
 * each logo's own active state every timeNeon seconds.
 */
using UnityEngine;
using System.Collections;

public class Bar : MonoBehaviour
{
	public GameObject logoFront ;
	public GameObject logoBackside ;
	public float timeNeon ;

	private void Start()
	{
		StartCoroutine(TurnOnOff());
	}

	private IEnumerator TurnOnOff()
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
			logoFront.SetActive(!logoFront.activeSelf);
			logoBackside.SetActive(!logoBackside.activeSelf);
			yield return new WaitForSeconds(timeNeon);
		}
	}
}
