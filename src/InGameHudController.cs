/*
 * Drives the in-stage HUD each frame from the stage controller's state: it shows the stage timer,
 * runs the pause window's selection and confirm input, and switches each player's panel between
 * in-game, character select, continue, press start and game over. In-game panels show face, name,
 * HP, special, lives, score and the last enemy hit, with stacked coloured enemy HP bars. Button
 * presses scale the button down and back up with iTween, then call the chosen action by name once
 * the tween ends. The game over sequence is a chain: background fade, spotlight move, label drop,
 * then a countdown that loads the main menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameHudController : MonoBehaviour
{
	#region Variable Declarations
	#region Local
	/// <summary>
	/// Cached in OnEnable; Update fetches it again and skips a frame whenever it is missing.
	/// </summary>
	private StageController stageControl;
	/// <summary>
	/// Set by HideAllHUD and cleared by ShowAllHUD; while set, ActivateWindow forces windows off
	/// and the GO arrow is not turned on.
	/// </summary>
	private bool isHidingHUD = false;
	#endregion

	#region Serialized (Unity Editor)
	[Header("Player & Enemies HUD Settings")]
	public List<PlayerHUDInfo> playerHUDList = new List<PlayerHUDInfo>();
	/// <summary>
	/// Lerp factor per second for shrinking bars: the factor used each frame is hpMoveSpeed *
	/// Time.deltaTime.
	/// </summary>
	public float hpMoveSpeed = 5f;
	public bool useLerpOnHPBars = true;
	/// <summary>
	/// Indexed by enemy bar layer: the front bar uses the colour at the current layer index and the
	/// back bar the one below it, and an enemy with more layers than colours is clamped to the last
	/// colour.
	/// </summary>
	public Color[] hpBarsColors;

	// player selection thumbs
	[Header("Player Selection Sprites Settings")]
	public string CharacterSelectionBoxNormal = "CaixaSelecionavel";
	public string CharacterSelectionBoxBlocked = "CaixaNaoSelecionavel";

	// page arrows thumbs
	public string CharacterSelectionArrowNormal = "Botao";
	public string CharacterSelectionArrowPressed = "BotaoApertado";

	//go arrow
	[Header("GO Arrow")]
	public GameObject GOArrow;
	/// <summary>
	/// Seconds the arrow stays on when useTimerInArrow is set.
	/// </summary>
	public float GOArrowLifetime = 4f;
	public bool useTimerInArrow = false;

	// Stage Time
	[Header("Time Settings")]
	public tk2dTextMesh currentStageTime;
	/// <summary>
	/// Remaining stage seconds at or below which the timer turns to the alert colour and blinks.
	/// </summary>
	public float stageAlertTime = 10f;
	public Color stageTimeColor_Normal;
	public Color stageTimeColor_Alert;
	public BlinkObject stageTimeBlink;
	/// <summary>
	/// Recomputed every Update from the stage time, so setting it from outside lasts one frame at
	/// most.
	/// </summary>
	public bool stageTimeOnAlert = false;

	// Pause Window
	[Header("Pause Settings")]
	public GameObject pauseWindow;
	public GameObject pauseWindowBTNResume;
	public GameObject pauseWindowBTNQuit;
	public GameObject pauseWindowBTNOutline;
	/// <summary>
	/// 0 selects Resume and 1 selects Quit; it is reset to 0 each time the pause window opens.
	/// </summary>
	int pauseWindowSelectionIndex = 0;
	public GameObject go_pauseIcon;

	// Game Over and loading sequence
	[Header("Game Over Settings")]
	public bool onGameOver = false;
	public tk2dBaseSprite gameOverBGSprite;
	public GameObject gameOverWindow;
	public GameObject gameOverLabelParent;
	public tk2dUIMask gameOverSpotLightMask;
	public float gameOverBGSprite_maxAlpha = 0.8f;
	public float gameOverBGSprite_fadeSpeed = 1f;
	public float gameOverLabelParentPositionY_Max = 2.5f;
	public float gameOverLabelParentPositionY_Min = 0.1f;
	public float gameOverSpotLightMaskPosition_Max = 2f;
	public float gameOverSpotLightMaskPosition_Min = -1f;
	public float gameOverSpotLightMaskSpeed = 0.7f;
	public float gameOverLabelSpeed = 1f;
	public bool gameOverLabelBounce = true;
	public float gameOverMaxTime = 6f;
	/// <summary>
	/// Counts down from gameOverMaxTime once the label animation ends; at zero or on any key the
	/// main menu loads.
	/// </summary>
	public float gameOverCurrentTime = 0f;
	public bool onGameOverTimer = false;

	// car particle
	[Header("CAR Settings")]
	public ParticleSystem carSmokeParticles;
	public tk2dSpriteAnimator mainMenuCarSpriteAnim;
	public GameObject mainMenuCarDoor;

	// button scale
	[Header("Button Scaling Effect Settings")]
	public Vector3 buttonDownScale = new Vector3(0.9f, 0.9f, 0.9f);
	/// <summary>
	/// iTween speed used for both the press-down and the release scale tweens.
	/// </summary>
	public float buttonScaleSpeed = 5f;

	// Only in game over screen
	[Header("Sound Manager")]
	public AudioClipPlus bgmControl_GameOver;
	public AudioSource bgmAudioSource;

	public ChangeMusic mainMenuBGMTransition;
	public AudioClipPlusBehaviour acpb_mainMenuSertao;
	public AudioClipPlus sfxSelection;
	public AudioClipPlus sfxConfirmation;
	public AudioSource sfxAudioSource;
	public AudioSource[] forcedBGMS;

	/// <summary>
	/// Gates the pause window's menu input and the Start/Escape pause trigger; other HUD updates
	/// keep running.
	/// </summary>
	private bool canSendHUDInputs = true;

	#endregion

	#region Authorizations
	/// <summary>
	/// Start or Escape pauses the game only while this is true; it starts false, so pausing stays
	/// blocked until AuthorizePauseGame is called.
	/// </summary>
	private bool b_authorizePauseGame = false;
	#endregion

	#region Workarounds

	/// <summary>
	/// Once set, Update returns at its first line, so the whole HUD stops updating; nothing shown
	/// here clears it.
	/// </summary>
	private bool b_brokenPause = false;
	/// <summary>
	/// Set by Escape or the touch handlers and consumed on the next paused Update that accepts
	/// input.
	/// </summary>
	private bool b_tapButton = false;

	#endregion
	#endregion


	#region Event Functions
	void OnEnable()
	{
		// OnEnable runs before Start, so the controller is looked up before the first Update.
		stageControl = StageController.Instance();
	}

	void Awake()
	{

		// always disable GoArrow
		if (GOArrow)
		{
			// The arrow starts hidden until CallGOArrow shows it.
			GOArrow.SetActive(false);
		}
		if (stageTimeBlink)
		{
			stageTimeBlink.StopBlinking();
			// Leaves the timer text visible and not blinking until the alert threshold is reached.
			stageTimeBlink.ForceRenders(true);
		}
		AllowHUDInputs();
	}

	void Start()
	{
		StartCoroutine("CleanAdditiveElements");
	}

	private IEnumerator CleanAdditiveElements()
	{
		// Waiting for the end of the frame lets the objects carried over from the main menu scene
		// be found before they are cleaned up.
		yield return new WaitForEndOfFrame();
		GameObject additiveObjects = GameObject.Find(MainMenuHudController.MAIN_MENU_SCENE_ADDITIVE_ELEMENTS_PARENT_NAME);
		if (additiveObjects != null)
		{
			Destroy(additiveObjects);
		}

		GameObject mainMenuBGMObj = GameObject.Find(MainMenuHudController.MAIN_MENU_SCENE_BGM_AUDIO_SOURCE_NAME);
		if (mainMenuBGMObj != null)
		{
			// Reuses the main menu's music source, which survived the scene load, so the
			// transition can start from the track already playing.
			acpb_mainMenuSertao = mainMenuBGMObj.GetComponent<AudioClipPlusBehaviour>();
		}

		if (acpb_mainMenuSertao != null && mainMenuBGMTransition != null)
		{
			mainMenuBGMTransition.acp_firstMusic = acpb_mainMenuSertao;
			// Raises the carried-over track to full volume before the transition takes it over.
			acpb_mainMenuSertao.acp_audioClip.f_volume = 1f;
		}

		StartCoroutine("CarCoStart");
	}

	/// <summary>
	/// Contains no yield before yield break, so all its work runs in the first step when
	/// StartCoroutine is called.
	/// </summary>
	private IEnumerator CarCoStart()
	{
		// turn on car smoke
		if (carSmokeParticles != null)
		{
			carSmokeParticles.gameObject.SetActive(true);
			carSmokeParticles.Play();

			// turn on the car animaton
			GameObject mainMenuCarObj = GameObject.Find("CAR_SPRITE");
			if (mainMenuCarObj != null)
			{
				// Stops the car animation found under the object named CAR_SPRITE while the smoke
				// particles play.
				mainMenuCarSpriteAnim = mainMenuCarObj.GetComponentInChildren<tk2dSpriteAnimator>();
				if (mainMenuCarSpriteAnim != null)
				{
					mainMenuCarSpriteAnim.Stop();
				}
			}

		}
		yield break;
	}

	void Update()
	{
		// Whole Update is skipped once BrokenPause has been called.
		if(b_brokenPause)
			return;

		if (!stageControl)
		{
			Debug.Log("Stage Controller Not Found!");
			stageControl = StageController.Instance();
			// Skips the rest of this frame and tries the lookup again on the next.
			return;
		}

		// Show Time
		if (currentStageTime != null)
			currentStageTime.text = Mathf.Ceil(stageControl.GetStageTime()).ToString();

		// Configure Time On Alert ( no blink here )
		if (stageControl.GetStageTime() <= stageAlertTime)
			stageTimeOnAlert = true;
		else
			stageTimeOnAlert = false;
		// Configure Time Blink
		if (stageTimeBlink)
		{
			if (stageTimeOnAlert)
			{
				if (currentStageTime.color != stageTimeColor_Alert)
					currentStageTime.color = stageTimeColor_Alert;
				// canBlink false means the timer is not blinking yet, so this branch runs once per
				// alert period.
				if (!stageTimeBlink.canBlink)
				{
					// only plays sound on first alert
					stageTimeBlink.StartBlinking();
					// Checks canBlink again after StartBlinking so the warning sound plays only if
					// blinking really began.
					if (stageTimeBlink.audio != null && stageTimeBlink.src != null && stageTimeBlink.canBlink)
					{
						stageTimeBlink.audio.PlaySoundSFX(stageTimeBlink.src);
					}
				}

				// end time sound
				if (Mathf.FloorToInt(stageControl.GetStageTime()) <= 0 && stageTimeBlink.canPlaySound == true)
				{
					// Clears the sound flag once the floored time reaches 0 so it is cleared a
					// single time.
					stageTimeBlink.canPlaySound = false;
				}
			}
			else
			{
				// normal time
				if (currentStageTime.color != stageTimeColor_Normal)
					currentStageTime.color = stageTimeColor_Normal;
				// Leaving the alert range stops blinking and forces the text to stay visible, so
				// it can't freeze in its hidden phase.
				if (stageTimeBlink.canBlink)
				{
					stageTimeBlink.StopBlinking();
					stageTimeBlink.ForceRenders(true);
				}
			}
		}

		if(StageController.Instance() == null )
			return;

		// All four players' inputs are read because any player may drive the pause window.
		UserInputKeys p1keys = GlobalInfo.Instance().GetPlayer1InputKeys();
		UserInputKeys p2keys = GlobalInfo.Instance().GetPlayer2InputKeys();
		UserInputKeys p3keys = GlobalInfo.Instance().GetPlayer3InputKeys();
		UserInputKeys p4keys = GlobalInfo.Instance().GetPlayer4InputKeys();

		// Configure Pause Window
		if (StageController.Instance().GamePaused())
		{
			if (!pauseWindow.activeSelf)
			{
				// Each time the window opens the selection starts on Resume.
				pauseWindowSelectionIndex = 0;
				ActivateWindow(pauseWindow);
			}
			// Moves the outline over the selected button each frame.
			pauseWindowBTNOutline.transform.position = pauseWindowSelectionIndex == 0 ? pauseWindowBTNResume.transform.position : pauseWindowBTNQuit.transform.position;
			
			if (canSendHUDInputs)
			{
				if ((p1keys && p1keys.DownDown) || (p2keys && p2keys.DownDown) || (p3keys && p3keys.DownDown) || (p4keys && p4keys.DownDown))
				{
					// With only two items, Down and Up both toggle between 0 and 1: Down turns 0
					// into 1 and 1 into 0, and Up does the same.
					if (pauseWindowSelectionIndex == 0)
						pauseWindowSelectionIndex = 1;
					else
						pauseWindowSelectionIndex--;

					if(sfxAudioSource != null)
						if(sfxSelection != null)
							sfxSelection.PlaySoundSFX(sfxAudioSource);
				}
				else if((p1keys && p1keys.UpDown) || (p2keys && p2keys.UpDown) || (p3keys && p3keys.UpDown) || (p4keys && p4keys.UpDown))
				{
					if (pauseWindowSelectionIndex == 1)
						pauseWindowSelectionIndex = 0;
					else
						pauseWindowSelectionIndex++;
					if(sfxAudioSource != null)
						if(sfxSelection != null)
							sfxSelection.PlaySoundSFX(sfxAudioSource);
				}
				if(Input.GetKeyDown(KeyCode.Escape))
				{
					b_tapButton = true;
					// Escape while paused always confirms Resume, whatever was highlighted.
					pauseWindowSelectionIndex = 0;
				}

				// do the call configured
				if(b_tapButton)
				{
					b_tapButton = false;
					if(sfxAudioSource != null)
						if(sfxConfirmation != null)
							sfxConfirmation.PlaySoundSFX(sfxAudioSource);

					// Names of methods on this object; ScaleButtonNormal invokes the chosen one by
					// name once the button has scaled back up.
					string methodToCall = "CallReturnGame";
					GameObject currentButton = pauseWindowBTNResume;

					switch (pauseWindowSelectionIndex)
					{
					case 0:
						methodToCall = "CallReturnGame";
						currentButton = pauseWindowBTNResume;
						break;
					case 1:
						methodToCall = "CallMainMenu";
						currentButton = pauseWindowBTNQuit;
						break;
					}

					ScaleButtonDown(pauseWindowBTNOutline);
					ScaleButtonDown(currentButton, methodToCall);
					// Returning here skips the rest of the frame's HUD work after a confirm.
					return;
				}
				else if((p1keys && p1keys.JumpDown) || (p2keys && p2keys.JumpDown) || (p3keys && p3keys.JumpDown) || (p4keys && p4keys.JumpDown))
				{
					// Jump from any player always resumes, without looking at the highlighted
					// item.
					string methodToCall = "CallReturnGame";
					GameObject currentButton = pauseWindowBTNResume;

					ScaleButtonDown(pauseWindowBTNOutline);
					ScaleButtonDown(currentButton, methodToCall);
				}
			}
		}
		else 
		{
			if (pauseWindow.activeSelf)
			{
				// Hides the pause window as soon as the game is no longer paused.
				pauseWindow.SetActive(false);
			}
		}

		// Configure Pause Game Icon
		if (StageController.Instance().GamePaused())
			go_pauseIcon.SetActive(false);
		else
		{
			// The player loop runs only while the game is not paused; with an empty list it just
			// logs.
			if (playerHUDList.Count > 0)
			{
				PlayerStageInfo playerInfo = null;
				for (int i = 0; i < playerHUDList.Count; i++)
				{
					// Only indices 0 and 1 are mapped to stage info for players 1 and 2.
					switch (i)
					{
						case 0:
							playerInfo = stageControl.GetPlayer1StageInfo();
							break;
						case 1:
							playerInfo = stageControl.GetPlayer2StageInfo();
							break;
					}

					if (playerInfo != null)
					{
						// activate/deactivate player HUD on pause
						if (StageController.Instance().GamePaused())
						{
							// The player's menu root follows the pause state, so a pause triggered
							// earlier in this loop hides it on the later iterations.
							if (playerHUDList[i].playerMenusParent.activeSelf)
							{
								playerHUDList[i].playerMenusParent.SetActive(false);
							}
						}
						else
						{
							if (!playerHUDList[i].playerMenusParent.activeSelf)
							{
								playerHUDList[i].playerMenusParent.SetActive(true);
							}
						}
			
						if (playerInfo.GetPlayerInfoState() == PlayerStageInfo.CURRENT_STATE.IN_GAME)
						{
							go_pauseIcon.SetActive(true);
							// Hides every other window of this player while keeping the in-game
							// one.
							DeactivateAllMenus(playerHUDList[i], playerHUDList[i].inGameWindow);
							// A missing in-game window ends the whole Update, so players after
							// this one are not refreshed this frame.
							if (!playerHUDList[i].inGameWindow)
								return;

							// Configure IN GAME Window
							ActivateWindow(playerHUDList[i].inGameWindow);

							// Configure Pause
							if(!StageController.Instance().GamePaused() && canSendHUDInputs)
							{
								if(playerInfo.GetInputKeys().StartDown || Input.GetKeyDown(KeyCode.Escape)) 
								{
									// Pausing needs both the input gate and the authorization
									// flag; continue skips this player's remaining HUD work for
									// the frame.
									if(GetAuthorizePauseGame())
									{
										StageController.Instance().PauseGame();
										continue;
									}
								}
							}

							// configure player face
							if (!string.IsNullOrEmpty(playerInfo.GetCurrentPlayer().GetCurrentThumb()) && playerHUDList[i].face.spriteId != playerHUDList[i].face.GetSpriteIdByName(playerInfo.GetCurrentPlayer().GetCurrentThumb()))
							{
								// if thumbs don't      match, change it
								playerHUDList[i].face.SetSprite(playerInfo.GetCurrentPlayer().GetCurrentThumb());
							}

							// configure current player name
							string pName = playerInfo.GetPlayerName();
							// The displayed name is the player name with every "_player" removed,
							// so "hero_player" shows as "hero".
							playerHUDList[i].name.text = pName;
							string newPName = pName;
							if(newPName.Contains("_player"))
								newPName = newPName.Replace("_player", string.Empty);
							if(playerHUDList[i].name.text != newPName)
							{
								playerHUDList[i].name.text = newPName;
							}

							// Configure HP Bar
							if (useLerpOnHPBars)
							{
								// gradully increasing/decreasing the bar config
								float oldHPbar = playerHUDList[i].hpBar.dimensions.x;
								// Bar width is maxHPBarSize scaled by life over max HP and
								// clamped, so a size of 2 with 50 of 100 HP gives 1.
								float newHpbar = Mathf.Clamp(playerHUDList[i].maxHPBarSize * playerInfo.GetPlayerLife() / playerHUDList[i].maxPlayerHP, 0, playerHUDList[i].maxHPBarSize);

								if (useLerpOnHPBars)
								{
									// Only shrinking is smoothed: going from 2 to 1 with speed 5
									// and a 0.02 s frame gives t = 0.1, so the width becomes 1.9
									// this frame, while gains snap at once.
									if (newHpbar < oldHPbar)
									{
										playerHUDList[i].hpBar.dimensions = Vector2.Lerp(
											new Vector2(oldHPbar, playerHUDList[i].hpBar.dimensions.y),
											new Vector2(newHpbar, playerHUDList[i].hpBar.dimensions.y),
											hpMoveSpeed * Time.deltaTime);
									}
									else
									{
										playerHUDList[i].hpBar.dimensions = new Vector2(newHpbar, playerHUDList[i].hpBar.dimensions.y);
									}
								}
							}
							else
							{
								// bar config instantly
								playerHUDList[i].hpBar.dimensions = new Vector2(
									Mathf.Clamp(playerHUDList[i].maxHPBarSize * playerInfo.GetPlayerLife() / playerHUDList[i].maxPlayerHP, 0, playerHUDList[i].maxHPBarSize),
									playerHUDList[i].hpBar.dimensions.y);
							}
							// Configure Special Bar
							playerHUDList[i].specialBar.dimensions = new Vector2(
								Mathf.Clamp(playerHUDList[i].maxSpecialBarSize * playerInfo.GetSpecial() / playerInfo.GetCurrentPlayer().GetMaxPower(), 0, playerHUDList[i].maxSpecialBarSize),
								playerHUDList[i].specialBar.dimensions.y);

							// Configure number of credits
							playerHUDList[i].lifeCounter.text = "x" + playerInfo.GetLives();

							// Configure Score
							playerHUDList[i].score.text = playerInfo.GetPoints().ToString("0000");


							// Configure Player's Last HIT
							if (playerInfo.GetCurrentPlayer().GetHitConfirmation() && playerHUDList[i].lastEnemyTargeted != playerInfo.GetLastEnemy())
							{
								// On a confirmed hit against a new enemy the target is switched
								// and its front bar is set to the exact width, so it does not
								// shrink from the previous enemy's width.
								playerHUDList[i].lastEnemyTargeted = playerInfo.GetLastEnemy();
								if (playerHUDList[i].lastEnemyTargeted != null)
								{
									// get the correct bar
									int currentBarIndex = ConfigureEnemyHPBars(playerHUDList[i]);

									playerHUDList[i].currentEnemyHpBars[0].dimensions = new Vector2(
										Mathf.Clamp(playerHUDList[i].maxEnemyHPBarSize * (playerHUDList[i].lastEnemyTargeted.GetCurrentLife() - (currentBarIndex * playerHUDList[i].maxEnemyHPPerBar)) / playerHUDList[i].maxEnemyHPPerBar, 0, playerHUDList[i].maxEnemyHPBarSize),
										playerHUDList[i].currentEnemyHpBars[0].dimensions.y);
								}
							}


							if (playerHUDList[i].lastEnemyTargeted != null)
							{
								if (playerInfo.GetCurrentPlayer().GetHitConfirmation())
								{
									// StopCoroutine by name stops every HideEnemyInfo started by
									// name on this behaviour, keeping the enemy panel up while
									// hits land.
									StopCoroutine("HideEnemyInfo");
								}
								else
								{
									// Each frame without a hit confirmation starts another
									// HideEnemyInfo; the first to finish clears the target and
									// hides the panel.
									StartCoroutine("HideEnemyInfo", playerHUDList[i]);
								}
								ActivateWindow(playerHUDList[i].enemyInfo);

								// Configure Enemy Name
								if (playerHUDList[i].currentEnemyName.text != playerHUDList[i].lastEnemyTargeted.GetPlayerName())
									playerHUDList[i].currentEnemyName.text = playerHUDList[i].lastEnemyTargeted.GetPlayerName();

								// Configure Enemy Face
								if (!string.IsNullOrEmpty(playerHUDList[i].lastEnemyTargeted.GetCurrentThumb()) && playerHUDList[i].currentEnemyFace.spriteId != playerHUDList[i].currentEnemyFace.GetSpriteIdByName(playerHUDList[i].lastEnemyTargeted.GetCurrentThumb()))
								{
									// if thumbs don't       match, change it
									playerHUDList[i].currentEnemyFace.SetSprite(playerHUDList[i].lastEnemyTargeted.GetCurrentThumb());
								}

								// Configure Enemy HP Bars
								if (hpBarsColors.Length > 0)
								{
									// Enemy bars are drawn only when colours are configured and
									// the enemy bar array is not empty.
									if (playerHUDList[i].currentEnemyHpBars.Length > 0 && playerHUDList[i].lastEnemyTargeted != null)
									{
										// get the correct bar
										int currentBarIndex = ConfigureEnemyHPBars(playerHUDList[i]);

										// get the percentage of the bar
										float lifeInBar = playerHUDList[i].lastEnemyTargeted.GetCurrentLife() - (currentBarIndex * playerHUDList[i].maxEnemyHPPerBar);

										float oldHP = playerHUDList[i].currentEnemyHpBars[0].dimensions.x;
										float newHp = Mathf.Clamp(playerHUDList[i].maxEnemyHPBarSize * lifeInBar / playerHUDList[i].maxEnemyHPPerBar, 0, playerHUDList[i].maxEnemyHPBarSize);
										if (useLerpOnHPBars)
										{
											// Same smoothing rule as the player bar: losses move
											// gradually and gains snap.
											if (newHp < oldHP)
											{
												playerHUDList[i].currentEnemyHpBars[0].dimensions = Vector2.Lerp(
													new Vector2(oldHP, playerHUDList[i].currentEnemyHpBars[0].dimensions.y),
													new Vector2(newHp, playerHUDList[i].currentEnemyHpBars[0].dimensions.y),
													hpMoveSpeed * Time.deltaTime);
											}
											else
											{
												playerHUDList[i].currentEnemyHpBars[0].dimensions = new Vector2(newHp, playerHUDList[i].currentEnemyHpBars[0].dimensions.y);
											}

										}
										else
										{
											// bar config instantly
											playerHUDList[i].currentEnemyHpBars[0].dimensions = new Vector2(
												Mathf.Clamp(playerHUDList[i].maxEnemyHPBarSize * lifeInBar / playerHUDList[i].maxEnemyHPPerBar, 0, playerHUDList[i].maxEnemyHPBarSize),
												playerHUDList[i].currentEnemyHpBars[0].dimensions.y);
										}
									}
								}
							}
							else
							{
								if (playerHUDList[i].enemyInfo.activeSelf)
								{
									// With no target the enemy panel is hidden.
									playerHUDList[i].enemyInfo.SetActive(false);
								}
							}
						}
						else if (playerInfo.GetPlayerInfoState() == PlayerStageInfo.CURRENT_STATE.SELECT_CHARACTER_START ||
								 playerInfo.GetPlayerInfoState() == PlayerStageInfo.CURRENT_STATE.SELECT_CHARACTER_CONTINUE)
						{
							DeactivateAllMenus(playerHUDList[i], playerHUDList[i].characterSelectionWindow);
							if (!playerHUDList[i].characterSelectionWindow)
								return;

							// Configure SELECT CHARACTER Window
							if (!playerHUDList[i].characterSelectionWindow.activeSelf)
							{
								// The selection thumbnails are filled in before the window is
								// shown, so the first visible frame is already correct.
								ConfigurePlayerSelectionHUD(playerHUDList[i], GlobalInfo.Instance().GetSelectableCharacter(playerInfo.GetSelectedIndex()));
								ActivateWindow(playerHUDList[i].characterSelectionWindow);
							}

							// Configure Selection Pages Arrow
							playerHUDList[i].characterSelectionArrowSpriteLeft.SetSprite(playerInfo.GetInputKeys().LeftDown ? CharacterSelectionArrowPressed : CharacterSelectionArrowNormal);
							playerHUDList[i].characterSelectionArrowSpriteRight.SetSprite(playerInfo.GetInputKeys().RightDown ? CharacterSelectionArrowPressed : CharacterSelectionArrowNormal);

							// Configure Selected/Unselected Character Description
							ConfigurePlayerSelectionHUD(playerHUDList[i], GlobalInfo.Instance().GetSelectableCharacter(playerInfo.GetSelectedIndex()));
						}
						else if (playerInfo.GetPlayerInfoState() == PlayerStageInfo.CURRENT_STATE.CONTINUE)
						{
							DeactivateAllMenus(playerHUDList[i], playerHUDList[i].continueWindow);
							if (!playerHUDList[i].continueWindow)
								return;

							// Configure CONTINUE Window
							ActivateWindow(playerHUDList[i].continueWindow);
							// The countdown is truncated and clamped to two digits, so 7.8 seconds
							// shows as 7.
							playerHUDList[i].continueTimeText.text = Mathf.Clamp((int)playerInfo.GetContinueTime(), 0, 99).ToString();
							// Continues left are shown in brackets, for example (2).
							playerHUDList[i].continuesLeftText.text = "(" + playerInfo.GetContinues() + ")";
						}
						else if (playerInfo.GetPlayerInfoState() == PlayerStageInfo.CURRENT_STATE.OUT_GAME)
						{
							DeactivateAllMenus(playerHUDList[i], playerHUDList[i].pressStartWindow);
							if (!playerHUDList[i].pressStartWindow)
								return;

							// Configure PRESS START Window
							ActivateWindow(playerHUDList[i].pressStartWindow);
						}
						else if (playerInfo.GetPlayerInfoState() == PlayerStageInfo.CURRENT_STATE.GAME_OVER)
						{
							DeactivateAllMenus(playerHUDList[i], playerHUDList[i].gameOverWindow);
							if (!playerHUDList[i].gameOverWindow)
								return;

							// Configure GAME OVER Window(s)
							ActivateWindow(playerHUDList[i].gameOverWindow);
						}
					}
				}
			}
			else
			{
				Debug.Log("Missing HUD References!");
			}
		}
	}
	#endregion

	#region HUD Methods
	public void CallReturnGame()
	{
		// Used as the by-name callback after the Resume button's press animation.
		StageController.Instance().ReturnGame();
	}

	public void ShowAllHUD()
	{
		isHidingHUD = false;

		// Shows every player's menu root and the stage timer; per-player windows are then chosen
		// by Update.
		foreach (PlayerHUDInfo p in playerHUDList)
			p.playerMenusParent.SetActive(true);

		currentStageTime.gameObject.SetActive(true);
	}

	public void HideAllHUD()
	{
		isHidingHUD = true;
		// players
		foreach (PlayerHUDInfo p in playerHUDList)
			p.playerMenusParent.SetActive(false);
		// Also stops any timed arrow coroutine so the arrow can't come back while hidden.
		HideGOArrow();

		// time
		currentStageTime.gameObject.SetActive(false);
	}

	public void AllowHUDInputs()
	{
		canSendHUDInputs = true;
	}

	public void DenyHUDInputs()
	{
		canSendHUDInputs = false;
	}

	public void ActivateWindow(GameObject window)
	{
		if (isHidingHUD)
		{
			// While the HUD is hidden, any window passed in is forced off instead of shown.
			window.SetActive(false);
			return;
		}
		if (!window.activeSelf)
		{
			window.SetActive(true);
		}
	}

	// EXIT GAME, load main menu
	public void CallMainMenu()
	{
		// Resumes the stage before leaving so the paused state is not carried into the menu, then
		// clears the mobile stick and loads the MainMenu scene.
		StageController.Instance().ReturnGame();
		GlobalInfo.Instance().ChangeSceneClearMobileStick();
		Application.LoadLevel("MainMenu");
	}

	public IEnumerator HideEnemyInfo(PlayerHUDInfo player)
	{
		// Waits the player's idle time, then clears the target and hides the enemy panel unless a
		// hit stopped it first.
		yield return new WaitForSeconds(player.maxIdleTimeForEnemyInfo);
		player.lastEnemyTargeted = null;
		player.enemyInfo.SetActive(false);
	}

	/// <summary>
	/// Each window is hidden only if it exists, is active and is not the exception; with no
	/// exception every window is hidden.
	/// </summary>
	public void DeactivateAllMenus(PlayerHUDInfo player, GameObject exception = null)
	{
		if (player.inGameWindow && player.inGameWindow.activeSelf && player.inGameWindow != exception)
		{
			player.inGameWindow.SetActive(false);
		}
		if (player.characterSelectionWindow && player.characterSelectionWindow.activeSelf && player.characterSelectionWindow != exception)
		{
			player.characterSelectionWindow.SetActive(false);
		}
		if (player.pressStartWindow && player.pressStartWindow.activeSelf && player.pressStartWindow != exception)
		{
			player.pressStartWindow.SetActive(false);
		}
		if (player.continueWindow && player.continueWindow.activeSelf && player.continueWindow != exception)
		{
			player.continueWindow.SetActive(false);
		}
		if (player.gameOverWindow && player.gameOverWindow.activeSelf && player.gameOverWindow != exception)
		{
			player.gameOverWindow.SetActive(false);
		}

		// The score is visible only while the in-game window is active.
		player.score.gameObject.SetActive(player.inGameWindow.gameObject.activeSelf);
	}

	public void ConfigurePlayerSelectionHUD(PlayerHUDInfo hudInfo, SelectableCharacter character)
	{
		// Characters already taken show the locked icon in the blocked box; free ones show the
		// selectable icon in the normal box.
		if (character.GetCharacterSelected())
		{
			hudInfo.characterSelectionThumb.SetSprite(character.GetLockedIcon());
			hudInfo.characterSelectionBoxThumb.SetSprite(CharacterSelectionBoxBlocked);
		}
		else
		{
			hudInfo.characterSelectionThumb.SetSprite(character.GetSelectableIcon());
			hudInfo.characterSelectionBoxThumb.SetSprite(CharacterSelectionBoxNormal);
		}
	}

	public int ConfigureEnemyHPBars(PlayerHUDInfo player)
	{
		// Layer index is the number of full-or-partial layers minus one: 300 life at 100 per layer
		// gives 3 - 1 = 2, while 0 life gives -1, which the clamp raises to 0.
		int indexBar = Mathf.CeilToInt(player.lastEnemyTargeted.GetCurrentLife() / player.maxEnemyHPPerBar) - 1;
		// Clamping keeps the index inside hpBarsColors, so the colours array must not be empty
		// when this runs.
		indexBar = Mathf.Clamp( indexBar, 0, hpBarsColors.Length - 1 );
		if (player.currentEnemyHpBars[0].color != hpBarsColors[indexBar])
		{
			player.currentEnemyHpBars[0].color = hpBarsColors[indexBar];
		}

		// On the last layer no back bar is drawn.
		if (indexBar == 0)	// max
		{
			if (player.currentEnemyHpBars[1].gameObject.activeSelf)
			{
				player.currentEnemyHpBars[1].gameObject.SetActive(false);
			}
		}
		else if (indexBar > 0)
		{
			// Above the last layer a back bar shows the next layer's colour behind the shrinking
			// front bar; with index 2 the back bar takes colour 1.
			ActivateWindow(player.currentEnemyHpBars[1].gameObject);
			if (player.currentEnemyHpBars[1].color != hpBarsColors[indexBar-1])
				player.currentEnemyHpBars[1].color = hpBarsColors[indexBar-1];
		}

		return indexBar;
	}

	public void CallGOArrow()
	{
		if (!GOArrow) return;
		if (useTimerInArrow)
		{
			// Restarting the coroutine resets the arrow lifetime on each call.
			StopCoroutine("BlinkGoArrow");
			StartCoroutine("BlinkGoArrow");
		}
		else
		{
			// Without a timer the arrow stays on until HideGOArrow is called.
			if(!isHidingHUD)
				GOArrow.SetActive(true);
		}
	}

	public void HideGOArrow()
	{
		StopCoroutine("BlinkGoArrow");
		// make sure the arrow is no longer active
		GOArrow.SetActive(false);
	}

	private IEnumerator BlinkGoArrow()
	{
		if(!isHidingHUD)
			GOArrow.SetActive(true);
		// With the default of 4, the arrow turns off four seconds after the latest CallGOArrow.
		yield return new WaitForSeconds(GOArrowLifetime);
		// make sure the arrow is no longer active
		GOArrow.SetActive(false);
	}
	#endregion

	#region Load All to GameOver
	// called from player when all are dead
	public void CallGameOver()
	{
		// The onGameOver flag makes the sequence run once, even if several players report game
		// over.
		if (onGameOver)
			return;

		onGameOver = true;

		// analytics end - gameOver
		GoogleAnalyticsHelper.LogEvent("Gameplay_" + GlobalInfo.Instance().GetGameDifficulty().ToString(), "Gameover_Wave_" + Wave.i_numberWawes, 1);

		// Stops any forced music sources so only the game over track plays.
		foreach(AudioSource audiosrc in forcedBGMS)
		{
			if(audiosrc)
				audiosrc.Stop();
		}

		// game over music
		if(bgmControl_GameOver != null && bgmAudioSource != null)
			bgmControl_GameOver.PlaySoundSFX(bgmAudioSource);

		// hide all HUDs
		HideAllHUD();
		foreach (PlayerHUDInfo player in playerHUDList)
		{
			// With no exception passed, every window of every player is turned off.
			DeactivateAllMenus(player);
		}

		// reset positions for GAMEOVER animations
		Vector3 newPosMask = gameOverSpotLightMask.transform.localPosition;
		newPosMask.y = gameOverSpotLightMaskPosition_Max;
		gameOverSpotLightMask.transform.localPosition = newPosMask;
		Vector3 newPosParent = gameOverLabelParent.transform.localPosition;
		newPosParent.y = gameOverLabelParentPositionY_Max;
		gameOverLabelParent.transform.localPosition = newPosParent;
		Color newColor = gameOverBGSprite.color;
		newColor.a = 0f;
		gameOverBGSprite.color = newColor;

		// display the game over window
		if (!gameOverWindow.activeSelf)
		{
			gameOverWindow.SetActive(true);
		}
		// Starts the chain: fade, then spotlight, then label, then countdown.
		StartCoroutine("CallGameOverFade");
	}

	// fade
	private IEnumerator CallGameOverFade()
	{
		Color newColor = gameOverBGSprite.color;
		newColor.a = 0;
		
		// Alpha grows by fadeSpeed per second, so with max 0.8 and speed 1 the fade takes about
		// 0.8 seconds before the spotlight starts.
		while (newColor.a < gameOverBGSprite_maxAlpha)
		{
			newColor.a += gameOverBGSprite_fadeSpeed * Time.deltaTime;
			gameOverBGSprite.color = newColor;
			yield return null;
		}
		CallGameOverSpotLight();
	}

	private void CallGameOverSpotLight()
	{
		Hashtable hashTable = new Hashtable();
		hashTable.Add("easetype", iTween.EaseType.linear);
		hashTable.Add("islocal", true);

		Vector3 newPosition = gameOverSpotLightMask.transform.localPosition;
		newPosition.y = gameOverSpotLightMaskPosition_Min;
		hashTable.Add("position", newPosition);
		hashTable.Add("speed", gameOverSpotLightMaskSpeed);
		hashTable.Add("oncompletetarget", gameObject);
		// iTween calls CallGameOverLabel on this object by name when the move ends, so renaming it
		// breaks the chain.
		hashTable.Add("oncomplete", "CallGameOverLabel");
		iTween.MoveTo(gameOverSpotLightMask.gameObject, hashTable);
	}

	private void CallGameOverLabel()
	{
		Hashtable hashTable = new Hashtable();
		// The label drop either bounces at the end or moves at a constant rate.
		if (gameOverLabelBounce)
			hashTable.Add("easetype", iTween.EaseType.easeOutBounce);
		else
			hashTable.Add("easetype", iTween.EaseType.linear);
		hashTable.Add("speed", gameOverLabelSpeed);
		hashTable.Add("islocal", true);
        


		Vector3 newPosition = gameOverLabelParent.transform.localPosition;
		newPosition.y =	gameOverLabelParentPositionY_Min;
		hashTable.Add("position", newPosition);
		hashTable.Add("oncompletetarget", gameObject);
		// When the label lands, StartGameOverTimer is called by name to begin the countdown.
		hashTable.Add("oncomplete", "StartGameOverTimer");
		iTween.MoveTo(gameOverLabelParent.gameObject, hashTable);
	}

	private void StartGameOverTimer()
	{
		// The countdown starts from the full gameOverMaxTime, 6 seconds by default.
		gameOverCurrentTime = gameOverMaxTime;
		onGameOverTimer = true;
		StartCoroutine("GameOverTimer");
	}

	private IEnumerator GameOverTimer()
	{
		while (onGameOverTimer)
		{
			gameOverCurrentTime -= Time.deltaTime;
			// if user input or timer = 0
			UserInputKeys p1keys = GlobalInfo.Instance().GetPlayer1InputKeys();
			UserInputKeys p2keys = GlobalInfo.Instance().GetPlayer2InputKeys();
			UserInputKeys p3keys = GlobalInfo.Instance().GetPlayer3InputKeys();
			UserInputKeys p4keys = GlobalInfo.Instance().GetPlayer4InputKeys();
			// Any key from any player or the timer reaching zero ends the loop; either way the
			// main menu loads after it.
			if ((p1keys && p1keys.AnyDown) || (p2keys && p2keys.AnyDown) || (p3keys && p3keys.AnyDown) || (p4keys && p4keys.AnyDown) || gameOverCurrentTime <= 0)
			{
				onGameOverTimer = false;
			}
			yield return null;
		}

		CallMainMenu();
	}

	public void ScaleButtonDown(GameObject button, string methodToCall = null, object methodParameter = null)
	{
		Hashtable hashTable = new Hashtable();
		// The button shrinks to buttonDownScale, then ScaleButtonNormal gets the packed
		// parameters.
		hashTable.Add("scale", buttonDownScale);
		hashTable.Add("speed", buttonScaleSpeed);
		hashTable.Add("oncompletetarget", gameObject);
		hashTable.Add("oncomplete", "ScaleButtonNormal");

		// Packs the button first, then the method name, then its parameter; the parameter is added
		// only with a method name, so positions stay fixed.
		List<object> _params = new List<object>();
		_params.Add(button);
		if (!string.IsNullOrEmpty(methodToCall))
		{
			_params.Add(methodToCall);
			if (methodParameter != null)
			{
				_params.Add(methodParameter);
			}
		}

		object[] parametersList = _params.ToArray();

		hashTable.Add("oncompleteparams", parametersList);
		iTween.ScaleTo(button, hashTable);
	}

	// param[0] - (GameObject) button
	// param[1] - (string) method to call upon this iTween is complete
	// param[2] - (param) parameter to pass to method
	public void ScaleButtonNormal(object[] _params)
	{
		// An empty array can't name a button, so the release step is skipped.
		if (_params.Length <= 0)
		{
			Debug.Log("Invalid parameters to Scale Button Normal method");
			return;
		}
		
		GameObject button = (GameObject)_params[0];

		Hashtable hashTable = new Hashtable();
		hashTable.Add("scale", Vector3.one);
		hashTable.Add("speed", buttonScaleSpeed);

		if(_params.Length > 1 && _params[1] != null)
		{
			// The method named in slot 1 runs on this object once the button is back at full
			// scale, receiving slot 2 if present.
			string methodToCall = (string)_params[1];
			if (!string.IsNullOrEmpty(methodToCall))
			{
				hashTable.Add("oncompletetarget", gameObject);
				hashTable.Add("oncomplete", methodToCall);
				if (_params.Length > 2 && _params[2] != null)
				{
					hashTable.Add("oncompleteparams", _params[2]);
				}
			}
		}
		iTween.ScaleTo(button, hashTable);
	}
	#endregion

	#region Authorizations

	public void AuthorizePauseGame()
	{
		// Lets Start or Escape pause the game from the in-game panel.
		b_authorizePauseGame = true;
	}

	public void BlockPauseGame()
	{
		b_authorizePauseGame = false;
	}

	public bool GetAuthorizePauseGame()
	{
		return b_authorizePauseGame;
	}
	#endregion

	#region Workarounds
	public void BrokenPause()
	{
		b_brokenPause = true;
	}

	public void OnTouchResumeBtn()
	{
		// Touch handlers only set the selection and flag; the action runs in the next paused
		// Update that accepts input.
		pauseWindowSelectionIndex = 0;
		b_tapButton = true;
	}

	public void OnTouchExitBtn()
	{
		pauseWindowSelectionIndex = 1;
		b_tapButton = true;
	}
	#endregion
}
