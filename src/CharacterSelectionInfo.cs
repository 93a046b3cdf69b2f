 /*
  * Plain data for one character-selection slot; playerId defaults to -1 and ready to false.
  */
 using UnityEngine;
 
 public class CharacterSelectionInfo : MonoBehaviour
 {
     public bool ready = false;
     public int playerId = -1;
     public bool isSelectable = true;
 	public string playerName = string.Empty;
 	
     public tk2dSpriteAnimator playerPreview;
     public tk2dSprite playerLockedPreview;
 	
     public AudioSource playerAudioSource;
 }
