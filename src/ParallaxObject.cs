/*
 * Serializable entry for one parallax layer. Evaluate shifts the element along its local x by
 * speed times speedRatio, then snaps its world x through GlobalUtils.GetPixelPosition and keeps y
 * and z.
 */
using System;
using UnityEngine;

[Serializable]
public class ParallaxObject
{
	public GameObject element ;
	public bool b_testByPosition ;
	public float f_start ;
	public float f_end ;
	[Range(0,1)]
	public float speedRatio = 0.5f ;

	public void Evaluate(float speed)
	{
		element.transform.Translate(speed * speedRatio, 0, 0);

		element.transform.position = new Vector3(GlobalUtils.GetPixelPosition(element.transform.position.x),
		                                         element.transform.position.y, 
		                                         element.transform.position.z);

	}

}
