/*
 * Sets a particle system renderer's sorting order, and its sorting layer when one is named, on
 * Awake. When enabled, it also recomputes the order every frame from the particles' height through
 * GlobalUtils.CalculateOrderInLayer, passing the step, base, bonus and inverse settings as they
 * are.
 */
using UnityEngine;
using System.Collections;

public class ParticlesLayerOrder : MonoBehaviour {

	public ParticleSystem particleSystem_system;
	public string str_layer;
	
	public bool b_dynamicLayerOrder;
	public int i_defaulOrder;
	
	public float f_layerStep = 0.01f;
	public float f_startPositionBase = 0.05f;
	public int i_multiplyBonus = 1;
	public int i_layerBonus = 0;
	public bool b_inverseValue = false;
	
	
	// Use this for initialization
	void Awake () 
	{
		if(particleSystem_system != null)
		{
			particleSystem_system.renderer.sortingOrder = i_defaulOrder;
		}
		// An empty layer name leaves the renderer's current sorting layer.
		if(particleSystem_system != null && !string.IsNullOrEmpty(str_layer))
		{
			particleSystem_system.renderer.sortingLayerName = str_layer;
		}
		
		if(b_dynamicLayerOrder)
		{
			StartCoroutine(DynamicLayerOrder());
		}
	}
	
	IEnumerator DynamicLayerOrder()
	{	
		while(true)
		{		
			// A new array sized to the live count is built each frame, so GetParticles fills
			// exactly the current particles.
			ParticleSystem.Particle[] emittedParticles = new ParticleSystem.Particle[particleSystem_system.particleCount];
			
			particleSystem_system.GetParticles(emittedParticles);

			// The emitter's height is used when no particle is alive; otherwise the loop takes
			// only the first particle's height.
			float yBase = particleSystem_system.transform.position.y;
			foreach(ParticleSystem.Particle part in emittedParticles)
			{					
				yBase = part.position.y;
				break;
			}			
			
			particleSystem_system.renderer.sortingOrder = GlobalUtils.CalculateOrderInLayer(null, yBase, f_startPositionBase, f_layerStep, i_multiplyBonus, i_layerBonus, b_inverseValue);
			
			yield return null;
		}
	}

}
