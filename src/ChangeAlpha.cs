/*
 * Makes a tk2d sprite blink from a coroutine started in Start. A hold phase sets a final alpha and
 * waits a random time. A flicker phase then switches between alphaMin and alphaMax every frequency
 * seconds before the next hold. Both phases stall while the stage reports a pause or a special in
 * action.
 */
using UnityEngine;
using System.Collections;

public class ChangeAlpha : MonoBehaviour {
    public float alphaMin;
    public float maxTimeWait = 5.0f;
    public float frequency = 0.01f;
    public float alphaMax = 0.5f;
    public tk2dSprite sprite;
    public bool b_finishOff;
	public bool b_randomFinalState;
	public float f_minTimeWait = 1.0f;
    void Start()
    {
        StartCoroutine(changeColor());
    }

    IEnumerator changeColor()
    {
        bool wait = true;
        int frames = 0;
        // Read once, so the sprite keeps these RGB values on every step, whatever else sets its
        // colour later.
        Color currentColor = sprite.color;

        while (true)
        {
			if(StageController.Instance() != null)
			{
				while (StageController.Instance().GamePaused() ||
			        StageController.Instance().GetSpecialInAction())
				{
					yield return null;
				}
			}
			
            
			Color newColor;
            if (wait)
            {
                wait = false;
                frames = 0;
                if(b_finishOff)
				{
					newColor = new Color(currentColor.r, currentColor.g, currentColor.b, alphaMin);
				}
				else if(b_randomFinalState)
				{
					// The integer Random.Range excludes 10, so five of the ten values are even and
					// alphaMax is chosen half the time.
					if(Random.Range(0,10) % 2 == 0)
					{
						newColor = new Color(currentColor.r, currentColor.g, currentColor.b, alphaMax);
					}
					else
					{
						newColor = new Color(currentColor.r, currentColor.g, currentColor.b, alphaMin);
					}
				}
				else
				{
					newColor = new Color(currentColor.r, currentColor.g, currentColor.b, alphaMax);
				}
				
                sprite.color = newColor;
                // The hold lasts a random time from f_minTimeWait to maxTimeWait seconds.
                yield return new WaitForSeconds(Random.Range(f_minTimeWait, maxTimeWait));
            }
            else
            {
                // This is checked before the increment, so frames 0 to 31 all toggle. That makes
                // 32 steps, ending on odd frame 31 at alphaMax, before the next hold.
                if (frames > 30)
                {
                    wait = true;
                }
                if (frames % 2  == 0)
                {
                    newColor = new Color(currentColor.r, currentColor.g, currentColor.b, alphaMin);
                }
                else
                {
                    newColor = new Color(currentColor.r, currentColor.g, currentColor.b, alphaMax);
                }
                sprite.color = newColor;
                frames++;
                yield return new WaitForSeconds(frequency);
            }
        }
    }
}
