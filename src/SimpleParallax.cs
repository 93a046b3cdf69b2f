/*
 * Each LateUpdate, calls Evaluate with speed times the frame time on each parallax object whose
 * check passes. The check is either the main camera's x falling inside the object's start/end
 * window or IsVisibleFrom succeeding for that camera. Nothing runs while the stage is paused or a
 * special is in action.
 */
using UnityEngine;

public class SimpleParallax : MonoBehaviour 
{
	public float speed = 0;
	public ParallaxObject[] objects;
	
	private Camera mainCamera = null;

	// Use this for initialization
	void Start ()
	{
		if (objects.Length == 0)
		{
			// This only stops LateUpdate; the camera lookup below still runs.
			base.enabled = false;
		}
		
		mainCamera = StageController.Instance().camControl_camera.cam_mainCamera.camera;
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		if(StageController.Instance() != null)
		{
			if (StageController.Instance().GamePaused() ||
		    	StageController.Instance().GetSpecialInAction())
			{
		    	return;
			}
		}
		
		float delta = Time.deltaTime * speed;
		foreach (ParallaxObject item in objects)
		{
			if(item.b_testByPosition)
			{
				// Both bounds are relative to the element's own x, so the window moves with it.
				// Example: an element at x 10 with f_start -5 and f_end 5 is evaluated for camera
				// x from 5 to 15 inclusive.
				if(mainCamera.gameObject.transform.position.x >= item.f_start + item.element.transform.position.x)
				{
					if(mainCamera.gameObject.transform.position.x <= item.f_end + item.element.transform.position.x)
				    	item.Evaluate(delta);
				}
			}
			else if (item.element.IsVisibleFrom(mainCamera, true))
			{
				item.Evaluate(delta);
			}
		}
	}
	
	void OnDrawGizmos()
	{
		Color c = Gizmos.color;
		
		foreach (ParallaxObject item in objects)
		{
			if(item.b_testByPosition)
			{
				Gizmos.color = Color.cyan;
				{
					
					// Each bound is drawn as a one-unit vertical line centred on the element's
					// height.
					Vector3 vec1 = new Vector3(item.element.transform.position.x + item.f_start, item.element.transform.position.y - 0.5f, 0);
					Vector3 vec2 = new Vector3(item.element.transform.position.x + item.f_start, item.element.transform.position.y + 0.5f, 0);
					Gizmos.DrawLine(vec1, vec2);
					
					vec1 = new Vector3(item.element.transform.position.x + item.f_end, item.element.transform.position.y - 0.5f, 0);
					vec2 = new Vector3(item.element.transform.position.x + item.f_end, item.element.transform.position.y + 0.5f, 0);
					Gizmos.DrawLine(vec1, vec2);
					
				}
			}
		}
		
		Gizmos.color = c;
	}
}
