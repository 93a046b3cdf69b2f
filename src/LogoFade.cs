/*
 * Plays the startup logo sequence: it hides the cursor, saves the launch resolution for analytics
 * and switches to 1280x720 fullscreen, then fades the logos in and out in turn and loads the
 * "Aviso" scene. One coroutine runs the steps, starting one fade at a time and polling the shared
 * fading flag until that fade clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LogoFade : MonoBehaviour
{
    public tk2dSprite galbelor;    
    public tk2dSprite vidas99;
    public tk2dTextMesh parceria;
	/// <summary>
	/// Set by each FadeTo and cleared when it ends, so it can track only one running fade.
	/// </summary>
	public bool fading;
    public float durationByLogo = 1f;
	
    void Awake()
    {		
		Screen.showCursor = false;	
		// Read before SetResolution, so the saved string shows the launch mode, e.g. "1920 x
		// 1080".
		Resolution current = Screen.currentResolution;
		GoogleAnalyticsHelper.originalResolution = current.width + " x " + current.height;
		
		Screen.SetResolution (1280, 720, true);
    }
	
	void Start () {
        StartCoroutine(StartFade());
	}

    IEnumerator StartFade()
    {
        //primeiro fade
        StartCoroutine(FadeTo(galbelor, 1f, durationByLogo));
        // StartCoroutine runs FadeTo up to its first yield, so fading is already true when this
        // loop first checks it.
        while (fading) { yield return null; }
        yield return new WaitForSeconds(durationByLogo);

        //primeira ida
        StartCoroutine(FadeTo(galbelor, 0f, durationByLogo));
        while (fading) { yield return null; }
        yield return new WaitForSeconds(durationByLogo / 2);

        StartCoroutine(FadeTo(parceria, 1f, durationByLogo));
        while (fading) { yield return null; }
        yield return new WaitForSeconds(durationByLogo);

        //segundo ida
        StartCoroutine(FadeTo(vidas99, 1f, durationByLogo));
        while (fading) { yield return null; }
        yield return new WaitForSeconds(durationByLogo);
        
        //segunda ida            
        StartCoroutine(FadeTo(vidas99, parceria, 0f, durationByLogo));
        while (fading) { yield return null; }
        // Detaches player one's mobile joystick, when input keys exist, before the scene changes.
        if (GlobalInfo.Instance().GetPlayer1InputKeys() != null)
        {
            GlobalInfo.Instance().GetPlayer1InputKeys().joystick_mobile.RemoveParent();
        }
        GlobalInfo.Instance().ChangeSceneClearMobileStick();
        Application.LoadLevel("Aviso");
    }

    IEnumerator FadeTo(tk2dSprite sprite, float aValue, float aTime)
    {
        fading = true;
        float alpha = sprite.color.a;
        // t grows by deltaTime/aTime each frame, so aTime 1 at 60 fps takes about 60 frames; the
        // last value written uses t just under 1.
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            Color newColor = new Color(1f, 1f, 1f, Mathf.Lerp(alpha, aValue, t));
            sprite.color = newColor;
            yield return null;
        }
        fading = false;
    }

    IEnumerator FadeTo(tk2dTextMesh text, float aValue, float aTime)
    {
        fading = true;
        float alpha = text.color.a;
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            Color newColor = new Color(1f, 1f, 1f, Mathf.Lerp(alpha, aValue, t));
            text.color = newColor;
            yield return null;
        }
        fading = false;
    }

    IEnumerator FadeTo(tk2dSprite sprite, tk2dTextMesh text, float aValue, float aTime)
    {
        fading = true;
        // The start alpha comes from the text, so on the first frame the sprite takes the text's
        // alpha.
        float alpha = text.color.a;
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            Color newColor = new Color(1f, 1f, 1f, Mathf.Lerp(alpha, aValue, t));
            text.color = newColor;
            sprite.color = newColor;
            yield return null;
        }
        fading = false;
    }
}
