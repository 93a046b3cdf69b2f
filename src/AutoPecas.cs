/*
 * Drives a repeating neon sign sequence. Start launches the Neons coroutine, which loops forever
 * through six fixed states of five sprites' GameObjects and holds each state for f_neonTime or
 * f_autoPecasTime. Before each state change it waits frame by frame while a StageController
 * instance reports the game paused or a special in action, so the sign stays on its current state.
 * That check runs only between states, not during a wait. With f_neonTime 0.5 and f_autoPecasTime
 * 2, one unpaused cycle lasts 4 × 0.5 + 2 × 2 = 6 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AutoPecas : MonoBehaviour
{
	public tk2dSprite spr_autoNeon ;
	public tk2dSprite spr_bandeiraDir ;
	public tk2dSprite spr_carroDir ;
	public tk2dSprite spr_bandeiraEsq ;
	public tk2dSprite spr_carroEsq ;
	/// <summary>
	/// Hold time for four of the six states: all off, flags only, flags and cars, and the final
	/// all-on state.
	/// </summary>
	public float f_neonTime ;
	/// <summary>
	/// Hold time for the two states around the main neon: all on, then the main neon off while
	/// flags and cars stay lit.
	/// </summary>
	public float f_autoPecasTime ;

	private void Start()
	{
		StartCoroutine(Neons());
	}

	private IEnumerator Neons()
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
			// The first state is fully dark, which also turns off whatever the last all-on state
			// left lit when the loop wraps.
			spr_bandeiraDir.gameObject.SetActive(false);
			spr_carroDir.gameObject.SetActive(false);
			spr_bandeiraEsq.gameObject.SetActive(false);
			spr_carroEsq.gameObject.SetActive(false);
			spr_autoNeon.gameObject.SetActive(false);
			yield return new WaitForSeconds(f_neonTime);

			if (StageController.Instance() != null)
			{
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
				{
					yield return null;
				}
			}
			spr_bandeiraDir.gameObject.SetActive(true);
			spr_carroDir.gameObject.SetActive(false);
			spr_bandeiraEsq.gameObject.SetActive(true);
			spr_carroEsq.gameObject.SetActive(false);
			spr_autoNeon.gameObject.SetActive(false);
			yield return new WaitForSeconds(f_neonTime);

			if (StageController.Instance() != null)
			{
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
				{
					yield return null;
				}
			}
			spr_bandeiraDir.gameObject.SetActive(true);
			spr_carroDir.gameObject.SetActive(true);
			spr_bandeiraEsq.gameObject.SetActive(true);
			spr_carroEsq.gameObject.SetActive(true);
			spr_autoNeon.gameObject.SetActive(false);
			yield return new WaitForSeconds(f_neonTime);

			if (StageController.Instance() != null)
			{
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
				{
					yield return null;
				}
			}
			spr_bandeiraDir.gameObject.SetActive(true);
			spr_carroDir.gameObject.SetActive(true);
			spr_bandeiraEsq.gameObject.SetActive(true);
			spr_carroEsq.gameObject.SetActive(true);
			spr_autoNeon.gameObject.SetActive(true);
			yield return new WaitForSeconds(f_autoPecasTime);

			if (StageController.Instance() != null)
			{
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
				{
					yield return null;
				}
			}
			spr_bandeiraDir.gameObject.SetActive(true);
			spr_carroDir.gameObject.SetActive(true);
			spr_bandeiraEsq.gameObject.SetActive(true);
			spr_carroEsq.gameObject.SetActive(true);
			spr_autoNeon.gameObject.SetActive(false);
			yield return new WaitForSeconds(f_autoPecasTime);

			if (StageController.Instance() != null)
			{
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
				{
					yield return null;
				}
			}
			spr_bandeiraDir.gameObject.SetActive(true);
			spr_carroDir.gameObject.SetActive(true);
			spr_bandeiraEsq.gameObject.SetActive(true);
			spr_carroEsq.gameObject.SetActive(true);
			spr_autoNeon.gameObject.SetActive(true);
			yield return new WaitForSeconds(f_neonTime);
		}
	}
}
