/*
 * Serializable per-player main menu state: input keys, player id, selection index, outline object,
 * selected flag.
 */
using UnityEngine;

[System.Serializable]
public class MainMenuUserInputInfo
{
	public UserInputKeys userInput		  	= null;
	public PlayerStageInfo.PLAYER_ID  playerId   	= 0;
	public int 		  currentSelectionId 	= 0;
	public GameObject currentSelectorOutline = null;
	public bool alreadySelected = false;
	
}
