/*
 * Keypad 1 toggles moving go along its local x axis at velocity units per second.
 */
using UnityEngine;

public class Test : MonoBehaviour {

	public bool move;
	public GameObject go;
	public float velocity;

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Keypad1)) {
			move = !move;
		}
		
		if(move) {
			Vector3 offset = new Vector3(velocity * GlobalUtils.GetFrameTime(), 0,0);
			go.transform.Translate(offset);
		}
	}
}
