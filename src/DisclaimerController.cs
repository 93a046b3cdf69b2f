 /*
  * Shows a disclaimer sprite for disclaimerTime seconds, then fades its alpha to 1 over one second
  * and loads the "Controles" scene. Start logs an analytics event and sets the deadline in real
  * time, so timeScale cannot delay it. Update starts the fade once the deadline passes. The fading
  * flag then stops Update from starting a second coroutine on every later frame.
  */
 using UnityEngine;
 using System.Collections;
 
 public class DisclaimerController : MonoBehaviour 
 {
     public tk2dSprite sprite;
 	public bool fading = false;
     public float disclaimerTime;
 	
     private float timeToGo = 0.0f;
     
     // Use this for initialization
     void Start () 
     {
 		GoogleAnalyticsHelper.LogEvent("Jogo_Resolucao", GoogleAnalyticsHelper.originalResolution, 0);
         timeToGo = Time.realtimeSinceStartup + disclaimerTime;
     }
     
     // Update is called once per frame
     void Update () 
     {
         if (fading) {return;}
         
         if (Time.realtimeSinceStartup > timeToGo)
         {
 			StartCoroutine(FadeTo(1.0f, 1.0f));
         }
 	}
 	
     IEnumerator FadeTo(float aValue, float aTime)
     {
         fading = true;
         
         float alpha = sprite.color.a;
 
         // t advances by deltaTime/aTime, so the fade lasts about aTime seconds; with aTime 1 at
         // 60 fps it takes about 60 frames.
         for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
         {
             Color newColor = new Color(1, 1, 1, Mathf.Lerp(alpha, aValue, t));
             sprite.color = newColor;
             yield return null;
         }
 		
 		// The mobile stick is cleared before the next scene loads.
 		GlobalInfo.Instance().ChangeSceneClearMobileStick();
         Application.LoadLevel("Controles");
     }
 }
