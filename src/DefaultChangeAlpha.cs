/*
 * Flickers the alpha of "_TintColor" on every listed SpriteRenderer's material together. It uses
 * the same hold-then-flicker cycle, pause checks and 32-step bursts as the tk2d version, but the
 * hold has a fixed one-second minimum.
 */
using UnityEngine;
using System.Collections;

public class DefaultChangeAlpha : MonoBehaviour
{
    public float alphaMin;
    public float maxTimeWait = 5.0f;
    public float frequency = 0.01f;
    public float alphaMax = 0.5f;
    public Color currentColor;
    public SpriteRenderer[] sprites;
    void Start()
    {
        // With no renderers, the coroutine never starts and no base colour is read.
        if (sprites.Length > 0)
        {
            // The RGB of the first renderer's tint is written to all renderers, so differing tints
            // match after the first flicker step.
            currentColor = sprites[0].material.GetColor("_TintColor");
            StartCoroutine(changeColor());
        }
    }

    IEnumerator changeColor()
    {
        bool wait = true;
        int frames = 0;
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
            // This phase only waits. The materials keep the last flicker value, which is alphaMax
            // because each burst ends on odd frame 31.
            if (wait)
            {
                wait = false;
                frames = 0;
                newColor = new Color(currentColor.r, currentColor.g, currentColor.b, alphaMax);
                yield return new WaitForSeconds(Random.Range(1.0f, maxTimeWait));
            }
            else
            {
                if (frames > 30)
                {
                    wait = true;
                }
                if (frames % 2 == 0)
                {
                    newColor = new Color(currentColor.r, currentColor.g, currentColor.b, alphaMin);
                }
                else
                {
                    newColor = new Color(currentColor.r, currentColor.g, currentColor.b, alphaMax);
                }
                for (int i = 0; i < sprites.Length; i++)
                {
                    sprites[i].material.SetColor("_TintColor", newColor);
                }
                frames++;
                yield return new WaitForSeconds(frequency);
            }
        }
    }
}
