/*
 * Runs two endless coroutines from Start, and both wait out pauses and specials. One flips the
 * shop neon every timeNeon seconds. The other lights matching red and green hearts one pair at a
 * time, then clears them all and starts over.
 */
using System.Collections;
using UnityEngine;

public class SexyShop : MonoBehaviour
{
	public GameObject sexyShopNeon ;
	public float timeNeon ;
	public GameObject[] redHeart ;
	public GameObject[] greenHeart ;
	public float timeHeart ;

	private void Start()
	{
		StartCoroutine(TurnOnOff());
		StartCoroutine(HeartOnOff());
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
			sexyShopNeon.SetActive(!sexyShopNeon.activeSelf);
			yield return new WaitForSeconds(timeNeon);
		}
	}

	private IEnumerator HeartOnOff()
	{
		int index = 0;
		for (int i = 0; i < redHeart.Length; i++)
		{
			redHeart[i].SetActive(false);
			greenHeart[i].SetActive(false);
		}

		while (true)
		{
			if (StageController.Instance() != null)
			{
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
				{
					yield return null;
				}
			}
			// greenHeart is indexed up to redHeart.Length, so it needs at least as many entries.
			// With three pairs and timeHeart t, the pairs light at 0, t and 2t, all three stay lit
			// until 4t, stay dark until 5t, and then the cycle restarts.
			if (index == redHeart.Length)
			{
				index = 0;
				yield return new WaitForSeconds(timeHeart);
				for (int i = 0; i < redHeart.Length; i++)
				{
					redHeart[i].SetActive(false);
					greenHeart[i].SetActive(false);
				}
				yield return new WaitForSeconds(timeHeart);
			}
			else
			{
				redHeart[index].SetActive(true);
				greenHeart[index++].SetActive(true);
				yield return new WaitForSeconds(timeHeart);
			}
		}
	}
}
