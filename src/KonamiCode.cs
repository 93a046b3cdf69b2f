/*
 * Watches the keyboard and both players' joysticks for a fixed ten-step code, and on completion
 * unlocks the character identified by GlobalInfo.ID_MAH, playing a sound and particles and showing
 * a text object for a while. Start builds the sequence and starts the polling coroutine only while
 * that character is locked. Each frame the coroutine advances a shared index on a matching input
 * and resets it on a wrong one; BlockKonamiCode ends the polling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KonamiCode : MonoBehaviour 
{
	public AudioClipPlus 	audioClipP_soundEffect 			= null;
	public ParticleSystem 	particleSystem_particleEffect 	= null;
	public GameObject		go_text							= null;
	public float			f_textTime						= 0.0f;
	/// <summary>
	/// Keyboard keys for the ten steps; the joystick path follows the same step order through
	/// i_currentIndex.
	/// </summary>
	List<KeyCode> list_sequence = new List<KeyCode>();
	
	int i_currentIndex = 0;
	
	/// <summary>
	/// Record which device advanced the current attempt; mixing keyboard and joystick steps resets
	/// it.
	/// </summary>
	bool b_lastInputTestKeyboard = false;
	bool b_lastInputTestJoystick = false;
	
	/// <summary>
	/// The player key set that last advanced a joystick step, compared by reference.
	/// </summary>
	UserInputKeys keys_lastKeys = null;
	
	bool b_stopKonamiKode = false;
	
	void Start()
	{
		if(!GlobalInfo.Instance().GetSelectableCharacter(GlobalInfo.ID_MAH).b_enabled)
		{
			list_sequence.Add(KeyCode.UpArrow);
			list_sequence.Add(KeyCode.UpArrow);
			list_sequence.Add(KeyCode.DownArrow);
			list_sequence.Add(KeyCode.DownArrow);
			
			list_sequence.Add(KeyCode.LeftArrow);
			list_sequence.Add(KeyCode.RightArrow);
			
			list_sequence.Add(KeyCode.LeftArrow);
			list_sequence.Add(KeyCode.RightArrow);
			
			list_sequence.Add(KeyCode.B);
			list_sequence.Add(KeyCode.A);
			
			StartCoroutine (KonamiKodeInaction());
		}
	}
	
	IEnumerator KonamiKodeInaction()
	{
		while(true)
		{
			UserInputKeys keysPlayer1 = GlobalInfo.Instance().GetPlayer1InputKeys();
			UserInputKeys keysPlayer2 = GlobalInfo.Instance ().GetPlayer2InputKeys();
			
			bool joyPressed = false;
			
			if(keysPlayer1!=null)
			{
				joyPressed = joyPressed||keysPlayer1.JoystickKeyDown;
			}
			
			if(keysPlayer2!=null)
			{
				joyPressed = joyPressed||keysPlayer2.JoystickKeyDown;
			}
				
			bool checkKeyJoystick = true;
			
			bool reset = false;
						
			
			
			if(Input.anyKeyDown)
			{
				// The inputString check rejects frames with more than one typed character.
				if(Input.GetKeyDown(list_sequence[i_currentIndex]) && Input.inputString.Length <= 1)
				{
					// A keyboard step after joystick steps, or with a joystick key down this
					// frame, restarts the sequence.
					if(b_lastInputTestJoystick || joyPressed)
					{
						checkKeyJoystick = false;
						reset=true;
					}
					else
					{
						i_currentIndex ++;
						checkKeyJoystick = false;
						b_lastInputTestKeyboard = true;
					
					
						if(i_currentIndex >= list_sequence.Count)
						{
							i_currentIndex = 0;
							FinishCode();
							yield break;
						}
					}
				}
				else if(!joyPressed)
				{
					// A wrong key resets only when no joystick key went down, so a joystick press
					// can still be judged below.
					reset = true;
				}
			}
				
			if(checkKeyJoystick)
			{
				if(keysPlayer1!=null||keysPlayer2!=null)
				{
					bool test = true;
					
					
					// Once one player's keys have advanced a step, a press from the other player
					// resets the attempt.
					if(keys_lastKeys!=null)
					{
						if(keysPlayer1!=null)
						{
							if(keys_lastKeys != keysPlayer1 && keysPlayer1.JoystickKeyDown)
							{
								reset = true;
								test = false;
							}
						}
						
						if(keysPlayer2!=null)
						{
							if(keys_lastKeys!=keysPlayer2 && keysPlayer2.JoystickKeyDown)
							{
								reset = true;
								test = false;
							}
						}
					}
					
					// Player 2 is checked before player 1, so if both have a key down, player 1's
					// result decides reset.
					for(int i = 2; i > 0 && test; i--)
					{
						KeyCode A;
						KeyCode B;
						UserInputKeys keys;
						
						if(i==2)
						{
							A = KeyCode.Joystick2Button0;
							B = KeyCode.Joystick2Button1;
							keys = keysPlayer2;
						}
						else
						{
							A = KeyCode.Joystick1Button0;
							B = KeyCode.Joystick1Button1;
							keys = keysPlayer1;
						}
	
						if(keys==null)
						{
							continue;
						}
						
						if(!keys.AnyDown)
						{
							continue;
						}
						
						int oldIndex = i_currentIndex;
						// Any key down resets unless it is exactly the expected single key for the
						// current step.
						reset = true;
						switch(i_currentIndex)
						{
							case 0:
							case 1:
								// Steps 0 to 7 are directions read from the player's key set, with
								// at most one key down.
								if(keys.UpDown && keys.GetTotalKeysDown()<=1)
								{
									i_currentIndex ++;
									reset = false;
									keys_lastKeys = keys;
								}
							break;
							case 2:
							case 3:
								if(keys.DownDown && keys.GetTotalKeysDown()<=1)
								{
									i_currentIndex ++;
									reset = false;
									keys_lastKeys = keys;
								}
							break;
							case 4:
								if(keys.LeftDown && keys.GetTotalKeysDown()<=1)
								{
									i_currentIndex ++;
									reset = false;
									keys_lastKeys = keys;
								}
							break;
							case 5:
								if(keys.RightDown && keys.GetTotalKeysDown()<=1)
								{
									i_currentIndex ++;
									reset = false;
									keys_lastKeys = keys;
								}
							break;
							case 6:
								if(keys.LeftDown && keys.GetTotalKeysDown()<=1)
								{
									i_currentIndex ++;
									reset = false;
									keys_lastKeys = keys;
								}
							break;
							case 7:
								if(keys.RightDown && keys.GetTotalKeysDown()<=1)
								{
									i_currentIndex ++;
									reset = false;
									keys_lastKeys = keys;
								}
							break;
							// The last two steps read raw joystick buttons, button 1 then button
							// 0, for that player's joystick number.
							case 8:
								if(Input.GetKeyDown(B) && keys.GetTotalKeysDown()<=1)
								{
									i_currentIndex ++;
									reset = false;
									keys_lastKeys = keys;
								}
							break;
							case 9:
								if(Input.GetKeyDown(A) && keys.GetTotalKeysDown()<=1)
								{
									i_currentIndex ++;
									reset = false;
									keys_lastKeys = keys;
								}
							break;
						}
						
						// A joystick step after keyboard steps resets the attempt.
						if(b_lastInputTestKeyboard && oldIndex != i_currentIndex)
						{
							Debug.Log("Reset Aqui");
							reset=true;
						}
						
						if(!reset)
						{
							b_lastInputTestJoystick=true;
						}
					}
					
					if(i_currentIndex > 9)
					{
						i_currentIndex = 0;
						FinishCode();
						yield break;
					}
				}
				
			}
				
			if(reset)
			{
				i_currentIndex = 0;
				b_lastInputTestJoystick = false;
				b_lastInputTestKeyboard = false;
				keys_lastKeys = null;
			}
				
			
			
			// The block flag is read after this frame's input, so a blocked coroutine can still
			// complete the code in that frame.
			if(b_stopKonamiKode)
			{
				yield break;
			}
			
			yield return null;
		}
	}
	
	public void BlockKonamiCode()
	{
		b_stopKonamiKode = true;
	}
	
	void FinishCode()
	{
		if(!GlobalInfo.Instance().GetSelectableCharacter(GlobalInfo.ID_MAH).b_enabled)
		{
			StartCoroutine (FinishRoutine());
		}
	}
	
	IEnumerator FinishRoutine()
	{
		// Unlocks first, then plays the effects and shows the text object for f_textTime seconds.
		GlobalInfo.UnlockMah();
	
		audioClipP_soundEffect.PlaySoundSFX(null);
		particleSystem_particleEffect.Play();
		
		go_text.SetActive(true);
		
		yield return new WaitForSeconds(f_textTime);
		
		go_text.SetActive(false);
	}
}
