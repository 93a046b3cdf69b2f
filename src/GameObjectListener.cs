/*
 * Serializable target-and-method pair; CallMessage sends the message to the target only when both
 * are set.
 */
using UnityEngine;

[System.Serializable]
public class GameObjectListener {
	
	public GameObject go_target;
	public string str_message;
	
	public void CallMessage()
	{
		if(go_target != null && !string.IsNullOrEmpty(str_message)) {
			go_target.SendMessage(str_message);
		}
	}
}
