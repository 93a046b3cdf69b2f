/*
 * Every maxTimeWait seconds, gives the sprite a random alpha between alphaMin and alphaMax. It
 * keeps the RGB read at Start and pauses while the stage is paused or a special runs.
 */
using UnityEngine;
using System.Collections;

public class RandomAlpha : MonoBehaviour
{
    public float alphaMin;
    public float maxTimeWait = 1.5f;
    public float alphaMax = 0.5f;
    public tk2dSprite sprite;
    public ParticleSystem particle;
    public Color currentColor;
    void Start()
    {
        // Replaces any sprite set in the inspector with the one on this object.
        sprite = this.GetComponent<tk2dSprite>();
        currentColor = sprite.color;
        if (particle != null)
        {
            // Puts the optional particles in the sprite's sorting layer and order.
            particle.renderer.sortingLayerID = sprite.renderer.sortingLayerID;
            particle.renderer.sortingOrder = sprite.renderer.sortingOrder;
        }
        StartCoroutine(RandomColor());
    }

    IEnumerator RandomColor()
    {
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
            float rnd = Random.Range(alphaMin, alphaMax);
            Color newColor = new Color(currentColor.r, currentColor.g, currentColor.b, rnd);
            sprite.color = newColor;
            yield return new WaitForSeconds(maxTimeWait);
        }
    }

}
