/*
 * Animates two independent neon signs, each on its own endless coroutine started from Start.
 * RobertoNeon steps two sprites through a fixed pattern of on and off states, and before each step
 * it checks that any StageController instance is neither paused nor running a special. GamesNeon
 * fades one sprite's alpha down and back up by 0.02 per frame while keeping its RGB. It checks for
 * a pause only once per full fade cycle, so a fade already under way continues during a pause.
 */
using UnityEngine;
using System.Collections;

public class Locadora : MonoBehaviour
{
	public tk2dSprite spr_RBRONeon ;
	public tk2dSprite spr_OETNeon ;

	/// <summary>
	/// Hold time for the first two alternating states and for the closing both-on state.
	/// </summary>
	public float f_timeRoberto;
	/// <summary>
	/// Hold time for each of the four quick both-on and both-off flashes between the alternations.
	/// </summary>
	public float f_timeRobertoBlink;

	public tk2dSprite spr_gamesNeon ;

	public float f_maxIntensity ;
	public float f_minIntensity ;

	private void Start()
	{
		StartCoroutine(RobertoNeon());
		StartCoroutine(GamesNeon());

	}

	private IEnumerator RobertoNeon()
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
		// The cycle shows the first sprite alone, then the second alone, then four quick flashes,
		// then both lit for a longer hold before wrapping back to the first alone.
		spr_RBRONeon.gameObject.SetActive(true);
		spr_OETNeon.gameObject.SetActive(false);
		yield return new WaitForSeconds(f_timeRoberto);

			if (StageController.Instance() != null)
			{
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
				{
					yield return null;
				}
			}
			spr_RBRONeon.gameObject.SetActive(false);
			spr_OETNeon.gameObject.SetActive(true);
			yield return new WaitForSeconds(f_timeRoberto);

			if (StageController.Instance() != null)
			{
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
				{
					yield return null;
				}
			}
			spr_RBRONeon.gameObject.SetActive(true);
			spr_OETNeon.gameObject.SetActive(true);
			yield return new WaitForSeconds(f_timeRobertoBlink);

			if (StageController.Instance() != null)
			{
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
				{
					yield return null;
				}
			}
			spr_RBRONeon.gameObject.SetActive(false);
			spr_OETNeon.gameObject.SetActive(false);
			yield return new WaitForSeconds(f_timeRobertoBlink);

			if (StageController.Instance() != null)
			{
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
				{
					yield return null;
				}
			}
			spr_RBRONeon.gameObject.SetActive(true);
			spr_OETNeon.gameObject.SetActive(true);
			yield return new WaitForSeconds(f_timeRobertoBlink);

			if (StageController.Instance() != null)
			{
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
				{
					yield return null;
				}
			}
			spr_RBRONeon.gameObject.SetActive(false);
			spr_OETNeon.gameObject.SetActive(false);
			yield return new WaitForSeconds(f_timeRobertoBlink);

			if (StageController.Instance() != null)
			{
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
				{
					yield return null;
				}
			}
			spr_RBRONeon.gameObject.SetActive(true);
			spr_OETNeon.gameObject.SetActive(true);
			yield return new WaitForSeconds(f_timeRoberto);
		}
	}

	private IEnumerator GamesNeon()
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

			float alpha ;
			alpha = f_maxIntensity ;
			// If f_minIntensity is not below f_maxIntensity both loops skip, and only the frame
			// yielded after them ends the pass.
			while (alpha > f_minIntensity)
			{
				// Alpha steps once per frame, not per second, so fade speed depends on frame rate.
				// With max 1 and min 0.5, each half of the fade takes about 25 frames.
				spr_gamesNeon.color = new Color(spr_gamesNeon.color.r, spr_gamesNeon.color.g, spr_gamesNeon.color.b, alpha);
				alpha -= 0.02f ;
				yield return null ;
			}

			// The fade back up restarts exactly at the minimum, because the loop above can stop up
			// to 0.02 below it.
			alpha = f_minIntensity ;
			while (alpha < f_maxIntensity)
			{
				spr_gamesNeon.color = new Color(spr_gamesNeon.color.r, spr_gamesNeon.color.g, spr_gamesNeon.color.b, alpha);
				alpha += 0.02f ;
				yield return null ;
			}
			yield return null ;
		}
	}
}
