 /*
  * Toggles a set of renderers on and off on a repeating coroutine, playing an optional sound
  * whenever the first renderer turns back on. Enabling the component starts the cycle and
  * disabling it stops the cycle. StartBlinking stops any running cycle before it starts a new one,
  * so only one runs at a time. While the stage is paused or a special is in action, and
  * disableOnPause is set, the renderers are held hidden each frame.
  */
 using UnityEngine;
 using System.Collections;
 
 public class BlinkObject : MonoBehaviour 
 {
     public Renderer[] objectsToBlink;
     public AudioClipPlus audio;
     public AudioSource src;
     public float blinkSpeed = 1.0f;
     public bool disableOnPause = true;
     public bool canBlink = true;
     public bool canPlaySound = true;
     
 	void OnEnable() {
         StartBlinking();
     }
     
     void OnDisable() {
         StopBlinking();
     }
     
     public void StartBlinking () 
     {
         if (objectsToBlink.Length > 0) 
         {
             // Stopping first keeps repeated calls from stacking a second Blink coroutine.
             StopBlinking();
             canBlink = true;
             
             foreach (var obj in objectsToBlink)
             {
                 obj.enabled = true;
             }
             
             // StartCoroutine needs an active GameObject; when it is inactive only the renderers
             // are shown, and OnEnable restarts the cycle later.
             if(this.gameObject.activeInHierarchy)
             {
                 StartCoroutine("Blink");
             }
         }
     }
     
     public void StopBlinking () 
 	{
         canBlink = false;
         // Stopping by name matches how Blink was started.
         StopCoroutine("Blink");
 	}
 	
 	IEnumerator Blink () 
     {
         while (canBlink)
         {
             // blinkSpeed is the number of seconds between toggles, so a larger value blinks more
             // slowly.
             yield return new WaitForSeconds (blinkSpeed);
 
             if(StageController.Instance() != null)
             {
                 while((StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction()) && disableOnPause)
                 {
                     foreach(Renderer obj in objectsToBlink)
                         obj.enabled = false;
                     yield return null;
                 }
             }
             
             // After a pause the renderers are off, so this toggle turns them back on.
             foreach (Renderer obj in objectsToBlink)
                 obj.enabled = !obj.enabled;
             
             // The first renderer's state stands for the group, so the sound plays only on the
             // on-half of each cycle.
             if (objectsToBlink.Length > 0 && src != null && audio != null && canPlaySound && objectsToBlink[0].enabled)
             {
                 audio.PlaySoundSFX(src);
             }
         }
     }
     
     /// <summary>
     /// Does not stop the coroutine, so the next tick toggles from the forced state.
     /// </summary>
     public void ForceRenders(bool forceOn)
     {
         foreach (var obj in objectsToBlink)
         {
             obj.enabled = forceOn;
         }
     }
 }
