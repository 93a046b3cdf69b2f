/*
 * Fades the sprite in over about a second after a confirm press, then detaches player one's mobile
 * joystick and loads the main menu.
 */
using UnityEngine;
using System.Collections;

public class InputHudController : MonoBehaviour 
{
	public tk2dSprite sprite;
	public bool fading;
	
	private IEnumerator FadeTo(float aValue, float aTime)
	{
		fading = true;
		float alpha = sprite.color.a;
		// t grows by deltaTime/aTime each frame, so the loop can end short of aValue.
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
		{
			Color newColor = new Color(1, 1, 1, Mathf.Lerp(alpha, aValue, t));
			sprite.color = newColor;
			yield return null;
		}
		if(GlobalInfo.Instance().GetPlayer1InputKeys() != null)
		{
			GlobalInfo.Instance().GetPlayer1InputKeys().joystick_mobile.RemoveParent();
		}
		GlobalInfo.Instance().ChangeSceneClearMobileStick();
		
		Application.LoadLevel("MainMenu");
	}
	
	public void GenericConfirmButton()
	{
		if(fading)
			return;
		
		StartCoroutine(FadeTo(1, 1.0f));
	}
}
