/*
 * Runs one scene's screens: the title prompt, main menu, options, controls, credits, quit
 * confirmation and character selection, and then the car-and-camera hand-off into the gameplay
 * scene. Each frame, Update scrolls two looping background layers and then InputControl acts on
 * the screen held in currentScreen, reading the shared player inputs or a one-shot touch flag
 * raised by the OnTouch handlers. Screens change through the Call* methods, which hide every panel
 * and show one; menu choices are deferred until an iTween scale-down-and-up completes and names
 * the Call* method to run. Once every joined player is ready, EndSelection clears the portraits,
 * fades the blocker and starts an additive load that is held back until a chain of flags, set by a
 * timer, the background wrap and two tweens, lets it activate. canSendInputs is the shared gate:
 * MoveCarToCenter and EndSelection close it, and CallMainMenu and CallCharacterSelectionMenu
 * reopen it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuHudController : MonoBehaviour
{
	//////////////////////////////
    // Properties
	//////////////////////////////

	// ------------ MAIN MENU ENUM -----------------
    public enum MainMenuSceneCurrentScreen
    {
        /// <summary>
        /// InputControl switches on these values and each Call* method sets one of them.
        /// PressioneStart is 0, so it is the enum's default value; that screen waits for a left
        /// mouse click before the car drives in and the main menu opens.
        /// </summary>
        PressioneStart = 0,
        MainMenu,
        CharacterSelection,
        Credits,
        QuitConfirmation,
        Options,
        Controls,
    }

    // ------------ ADDITIVE SCENE -----------------

    // GameObject name used to spawn the additive scene as parent of all content.
    public static string MAIN_MENU_SCENE_ADDITIVE_ELEMENTS_PARENT_NAME = "MAIN_MENU_ADDITIVE_CONTENT";
    /// <summary>
    /// Static, so every instance shares this one value and Unity does not serialize it or show it
    /// in the inspector.
    /// </summary>
    public static string MAIN_MENU_SCENE_BGM_AUDIO_SOURCE_NAME = "ACPB_SERTAO";

    // ------------ CODE RELATED -----------------
	public KonamiCode code_konamiCode;

    // ------------ MAIN MENU IMPORTANT GAMEOBJECTS -----------------
	public GameObject go_version;
    public UserInputKeys inputPlayer;
    [Header("Car Settings")]
    public GameObject carObject;
    /// <summary>
    /// Stopped in CarMovementEnd once the car's tween to carEndPosition has finished during the
    /// level transition.
    /// </summary>
    public tk2dSpriteAnimator carSpriteAnimator;
    /// <summary>
    /// The car's route: Start and MoveCarToCenter put it on the left pivot, the title click tweens
    /// it to the center, and PrepareCarAcceleration runs center, center_2, then right before
    /// LoadGameScene.
    /// </summary>
    public Transform carPivot_Left;
    public Transform carPivot_Center;
    public Transform carPivot_Center_2;
    public Transform carPivot_Right;
	[Header("Main Menu Settings")]
	public GameObject mainMenuBtnOutline;
	/// <summary>
	/// Indexed by currentSelectionIndex, so the order of these buttons must match the mainMenuId
	/// constants below; up and down wrap over the array's length.
	/// </summary>
	public GameObject[] mainMenuBtns;

    /// <summary>
    /// Title prompt; it is hidden on the first left mouse click and nothing in this class shows it
    /// again.
    /// </summary>
    public GameObject pressioneStart;

    // The current screen the MainMenu scene is showing.
    public MainMenuSceneCurrentScreen currentScreen;

    // To store the current id for the main menu button outlines position.
    // We do this so it's easier to move the outline and add butons.
    public const int mainMenuId_CharSelect = 0;
    /// <summary>
    /// These are const because they serve as case labels in InputControl's confirm switch, which
    /// maps each one to a Call* method name. Index 0 also runs the player-join step before
    /// character selection opens.
    /// </summary>
    public const int mainMenuId_Options = 1;
    public const int mainMenuId_Controls = 2;
    public const int mainMenuId_Credits = 3;
    public const int mainMenuId_Exit = 4;
    public int mainMenuBtnId;

	// ------------ PLAYER SELECTION OUTLINES -----------------
	[Header("Character Selection Settings")]
	public GameObject selectorOutlinesP1;
    /// <summary>
    /// UpdateOutlinePosition gives this outline to any player other than PLAYER_1.
    /// </summary>
    public GameObject selectorOutlinesP2;
    /// <summary>
    /// Records which player's confirm opened character selection; PlayerIdFromGenericConfirmButton
    /// returns NONE when the confirm came only from a touch.
    /// </summary>
    private PlayerStageInfo.PLAYER_ID lastPlayerInSelection;

	// ------------ OPTION MENU -----------------
    // To store the current id for the options button outlines position.
    [Header("Options Settings")]
    public int optionsCurrentId;
    /// <summary>
    /// The rows' count sets the wrap range for up and down on the options screen. Row 0 is effects
    /// volume, 1 is music volume, 2 is the preview track and 3 is difficulty, as the left/right
    /// switch reads them. ConfigureOptionsOutline only runs from the input handler when
    /// optionElementOutline has the same length.
    /// </summary>
    public GameObject[] optionsElements;
    public GameObject[] optionElementOutline;
    /// <summary>
    /// Bars 0 through currentMusicVolumeId are shown, and the index divided by (bar count − 1) is
    /// the volume, so eleven bars give steps of 0.1. CallOptionsPanel reloads the index from its
    /// own saved value.
    /// </summary>
    public tk2dBaseSprite[] musicVolumeBars;
    public int currentMusicVolumeId;
    public tk2dBaseSprite[] sfxVolumeBars;
    public int currentSfxVolumeId;
    /// <summary>
    /// Changed only through the OnTouchTransp handlers; the options rows that InputControl reads
    /// never reach ChangeTransp.
    /// </summary>
    public tk2dBaseSprite[] transpBars;
    public int currentTranspId;
    [SerializeField]
    public List<AudioClipPlus> optionSfxPreviews;
    /// <summary>
    /// On row 0, each left or right press stops this source and plays one clip picked by
    /// AudioClipPlus.SelectAudioClip from optionSfxPreviews, so the player hears a sample after
    /// every volume step.
    /// </summary>
    public AudioSource optionSfxPreviewAudioSource;
    [SerializeField]
    public List<DetailedBGMInfo> optionBGMPreviews;
    /// <summary>
    /// Index into optionBGMPreviews. CallOptionsPanel resets it to 0, ChangeBGMPreview wraps it in
    /// both directions, and landing on row 1 or 2 starts the selected track on hudBGMAudioSource.
    /// </summary>
    public int currentBGMPreviewId;
    public tk2dTextMesh txt_currentBGMName;
    public tk2dTextMesh txt_currentDifficulty;

    // ------------ CONTROLS MENU -----------------
    [Header("Controls Settings")]
    public GameObject controlsPanel_control;

	// ------------ CREDITS MENU -----------------
	[Header("Credits Settings")]
	public GameObject creditsContent;

	// ------------ QUIT CONFIRMATION -----------------
    [Header("Exit Confirmation Settings")]
    public GameObject[] quitConfirmationButtons;
    public GameObject quitConfirmationOutline;
    /// <summary>
    /// 0 is the quit choice and 1 returns to the main menu; CallQuitGame resets it to 0, and the
    /// confirm touch handlers set it directly.
    /// </summary>
    public int quitConfirmationBtnId;

    // ------------ OBJECT REFERENCES -----------------
    [Header("Panel References")]
    public GameObject mainMenuPanel;
    /// <summary>
    /// DeactivateAllPanels hides exactly these six panels. Any other object, such as
    /// controlsPanel_control, keeps its state across screen changes.
    /// </summary>
    public GameObject characterSelectionMenuPanel;
    public GameObject optionsPanel;
    public GameObject controlsPanel;
    public GameObject creditsPanel;
    public GameObject quitConfirmationPanel;
    /// <summary>
    /// PrepareCarAcceleration hides it. At the end of DismissCharacterSelectionButtonsEffect its
    /// sprite is faded out, and that fade's completion starts LoadGameScene.
    /// </summary>
    public GameObject bgBlocker;
    [Header("Fade Settings")]
    public tk2dBaseSprite[] mainMenuObjectsToFade;
    /// <summary>
    /// SetAlpha loops over all four fade arrays without a null check, so each must be assigned,
    /// even if empty. The fade coroutines themselves skip null arrays.
    /// </summary>
    public tk2dTextMesh[] mainMenuTextsToFade;
    public tk2dBaseSprite[] characterSelectionMenuObjectsToFade;
    public tk2dTextMesh[] characterSelectionMenuTextsToFade;

    // ------------ PARALLAX RELATED -----------------
    [Header("Parallax Settings")]
    public float parallaxResetPositionX;
    public Vector3 secondParallaxStartPosition;
    public GameObject parallaxBG_01;
    public GameObject parallaxBG_02;
    /// <summary>
    /// The tile RollBackground moves each frame. Its partner is placed parallaxSizeX to its right
    /// rather than moved, so the pair leapfrogs without drifting apart. currentBGObject_2 plays the
    /// same role for the second layer.
    /// </summary>
    private GameObject currentBGObject;
    public GameObject parallaxBG_03;
    public GameObject parallaxBG_04;
    private GameObject currentBGObject_2;

	// ------------ CHARACTER SELECTION RELATED -----------------
    [Header("Character Selection Settings")]
    public CharacterSelectionInfo characterInfoPrefab;
    public Color[] characterInfoBGColors;
    public Color[] characterInfoBGColorsNotAvailable;
    public Transform characterInfoParent;
    public tk2dSpriteCollectionData hudCollection;
    public tk2dBaseSprite extraCharactersArrowUp;
    public tk2dBaseSprite extraCharactersArrowDown;

    // ------------ LOGIC RELATED -----------------
    public int currentVerticalId = 0;
    /// <summary>
    /// Shared by keyboard navigation and the OnTouch handlers. CallMainMenu does not reset it, so
    /// returning to the menu keeps the last highlighted button.
    /// </summary>
    public int currentSelectionIndex = 0;
    public int numberPlayersInGame = 0;
	/// <summary>
	/// The additive load started by LoadGameSceneAsync. Its activation stays off until both
	/// movement flags below are set.
	/// </summary>
	private AsyncOperation operation = null;
    /// <summary>
    /// Set by LoadGameSceneAsync after AllowLevelLoad. At the next tile wrap, RollBackground reads
    /// it, stops the scroll and starts PrepareLevelTransition.
    /// </summary>
    private bool callGameplayScenario = false;
    /// <summary>
    /// Set by AllowLevelLoad and turned into callGameplayScenario by the load loop on its next
    /// frame.
    /// </summary>
    private bool callLevelTransition = false;
    public tk2dCamera cam2d;
    /// <summary>
    /// Local x the camera tweens to in PrepareLevelTransition.
    /// </summary>
    public float cameraEndPosition;
    /// <summary>
    /// These two are set by the camera and car tween callbacks. The load loop allows scene
    /// activation only when both are true.
    /// </summary>
    private bool cameraFinishedMovement = false;
    private bool carFinishedMovement = false;

    // ------------ SPEED CONTROLS -----------------
    public float carSpeedBeginning = 2.0f;
    /// <summary>
    /// iTween's "speed" key is distance per second, not a duration, so these three set the car's
    /// pace on the title leg, the middle leg and the final leg.
    /// </summary>
    public float carSpeedMiddle = 2.0f;
    public float carSpeedEnd = 5.0f;
    /// <summary>
    /// On opening, the credits' local y is reset to the start value. While it is below the end
    /// value it rises by creditsScrollSpeed per second, plus creditsScrollSpeedBoost while confirm
    /// is held; with 1 and 1 that is 2 units per second while held.
    /// </summary>
    public float creditsStartPositionY = 2.0f;
    public float creditsEndPositionY = -5.0f;
    public float creditsScrollSpeed = 1.0f;
    public float creditsScrollSpeedBoost = 1.0f;
    /// <summary>
    /// Alpha change per second for the fade coroutines; at 2.0 a full fade takes about half a
    /// second.
    /// </summary>
    public float fadeInSpeed = 2.0f;
    public float fadeOutSpeed = 2.0f;
    /// <summary>
    /// Units per second the first background layer moves left; parallaxSpeed_2 drives the second
    /// layer.
    /// </summary>
    public float parallaxSpeed = 5.0f;
    /// <summary>
    /// StartBackgroundRolling clears it when the first tile pair is missing, and RollBackground
    /// clears it when it hands off to the level transition; nothing shown sets it again after that
    /// hand-off.
    /// </summary>
    public bool canRollBackground = true;
    /// <summary>
    /// Gap kept between the two tiles of each pair. At the transition, the trailing tile is also
    /// snapped to this x.
    /// </summary>
    public float parallaxSizeX = 9.6f;
    public float parallaxSpeed_2 = 2.0f;

    // ------------ SIZE CONTROLS -----------------
    public float characterInfoSizeX = 0.7f;
    public float characterInfoSizeY = 2.4f;

    // ------------ MISC -----------------
    public Vector3 characterInfoInitialPosition = new Vector3(-1.5f, 0.0f, 0.0f);
    public int interrogationSpriteId = 70;
    public string extraCharactersArrow_SpriteName_Normal = "Botao";
    public string extraCharactersArrow_SpriteName_Selected = "BotaoApertado";
    public int maxCharactersToShow = 5;

	// ------------ SOUND MANAGER -----------------
	[Header("Sound Manager")]
	public AudioClipPlus hudSFXControl_Selection;
	/// <summary>
	/// The selection, confirmation, cancel and character-selection clips are played on
	/// hudSFXAudioSource by the menu navigation.
	/// </summary>
	public AudioClipPlus hudSFXControl_Confirmation;
	public AudioClipPlus hudSFXControl_Cancel;
	public AudioClipPlus hudSFXControl_CharacterSelection;
	public AudioSource hudSFXAudioSource;
	/// <summary>
	/// Main menu and character-selection tracks. CallMainMenu and CallCharacterSelectionMenu
	/// restart their track only when the BGM source holds a different clip or has stopped.
	/// </summary>
	public AudioClipPlusBehaviour hudBGMControl_Main;
	public AudioClipPlusBehaviour hudBGMControl_CharSelection;
	public AudioClipPlusBehaviour hudSFXControl_Sertao;
	public AudioSource hudBGMAudioSource;
    /// <summary>
    /// EndSelection gives this component the character-selection track as the first music and
    /// hudSFXControl_Sertao as the second, then starts its change.
    /// </summary>
    public ChangeMusic changeMusic_SelectSertao;
    /// <summary>
    /// The car loop starts when the portraits leave. CarEngineFailListener later stops it, zeroes
    /// its volume and plays the fail and explode clips, all with a null source.
    /// </summary>
    public AudioClipPlusBehaviour hudSFXControl_CarLoop;
    public AudioClipPlus hudSFXControl_CarFail;
    public AudioClipPlus hudSFXControl_CarExplode;


    // ------------ PLAYER SELECTION VISUAL RELATED -----------------
    public List<CharacterSelectionInfo> selectableCharacters = new List<CharacterSelectionInfo>();
    /// <summary>
    /// −1 means the player has not joined. The last index is the slot whose preview must return to
    /// Idle when the player moves, and it stays −1 until a first move or join.
    /// </summary>
    public int lastIndexPlayer1 = -1;
    public int indexPlayer1 = -1;
    public int indexPlayer2 = -1;
    public int lastIndexPlayer2 = -1;

    // ------------ BUTTON SCALING EFFECT -----------------
    [Header("Button Scaling Effect Settings")]
    public Vector3 buttonDownScale = new Vector3(0.9f, 0.9f, 0.9f);
    /// <summary>
    /// ScaleButtonDown shrinks a pressed button to buttonDownScale at this speed, and
    /// ScaleButtonNormal grows it back to one at the same speed.
    /// </summary>
    public float buttonScaleSpeed = 5.0f;

    // ------------ SCENENAME AND TIMING -----------------
    [Header("Scene Transition Settings")]
    public bool transitionByTime = true;
    /// <summary>
    /// Loaded additively by LoadGameSceneAsync, so the menu scene stays loaded alongside it.
    /// </summary>
    public string gameplaySceneName = "Fortaleza_Hud";
    public float cameraStartPosition = -17.7f;
    public float cameraMoveSpeed = 5.0f;
    public float carStartPosition = -5.0f;
    /// <summary>
    /// Local x the car tweens to in PrepareLevelTransition. CarEngineFailListener fires
    /// carDistanceToFail before it, at 16.95 − 3 = 13.95 with the defaults.
    /// </summary>
    public float carEndPosition = 16.95f;
    public float carMoveSpeed = 5.0f;
    /// <summary>
    /// Passed to the three-argument form of iTween.MoveTo, where the number is the tween's time in
    /// seconds, not a speed.
    /// </summary>
    public float dismissSelectionBTNsSpeed = 5.0f;
    /// <summary>
    /// Seconds ShowCarTimer waits after LoadGameScene before calling AllowLevelLoad.
    /// </summary>
    public float timeToWaitShowingCar = 5.0f;

    public float carDistanceToFail = 3.0f;

	private void Awake()
	{
        // Awake pushes the saved music volume, effects volume and difficulty into GlobalInfo
        // before any Start in the scene runs, so startup code reads the stored values.
        GlobalInfo.Instance().SetBgmVolume( GlobalInfo.Instance().LoadBgmVolume() );
        GlobalInfo.Instance().SetSfxVolume( GlobalInfo.Instance().LoadSfxVolume() );
        GlobalInfo.Instance().SetGameDifficulty( GlobalInfo.Instance().LoadDifficulty() );
	}
	
	private void Start()
    {
        // Start the BGM.
        if(hudBGMControl_Main != null && hudBGMAudioSource != null)
        {
            // The main track only starts when both the clip wrapper and the BGM source are
            // assigned.
            hudBGMControl_Main.acp_audioClip.PlaySoundBGM(hudBGMAudioSource);
        }

        // Clears the chosen player on every global selectable character, so no character begins
        // assigned to anyone.
        for (int i = 0; i < GlobalInfo.Instance().GetSelectableCharactersList().Count; i++)
        {
            GlobalInfo.Instance().GetSelectableCharacter(i).SetPlayerSelected(PlayerStageInfo.PLAYER_ID.NONE);
        }

        // Asks the studio's server which bonus characters are available.
        CheckCharacterServer.GetInstance().RequestCharacters();

        // Input is open from the first frame; the title branch closes it again through
        // MoveCarToCenter.
        canSendInputs = true;

            MainMenuSceneCurrentScreen currentScreen = MainMenuSceneCurrentScreen.CharacterSelection;
            // Picks the lead tile of each background pair, and enables scrolling only when the
            // first pair is assigned.
            StartBackgroundRolling();
            // The car waits at the left pivot until the title click sends it to the center.
            SetCarInTheLeft();
    }

    private void Update()
    {
        // The background scrolls before input is read, and it keeps scrolling while input is
        // closed, so the level-transition hand-off inside RollBackground does not depend on the
        // input gate.
        RollBackground();

        InputControl();
    }

    /// <summary>
    /// Gate for InputControl's screen logic. The outline visibility at the top of InputControl is
    /// still updated while the gate is closed.
    /// </summary>
    private bool canSendInputs;
    /// <summary>
    /// One-shot touch flag raised by the OnTouch handlers. InputControl reads it as a confirm or a
    /// selection step and clears it at the end of its pass.
    /// </summary>
    private bool didButtonTap;

    private void InputControl()
    {
        // Menu outlines for main menu, options and quitConfirmation: each shows only on its own
        // screen, the options one on the selected option.
        mainMenuBtnOutline.SetActive(currentScreen == MainMenuSceneCurrentScreen.MainMenu);
        // Only the outline of the current screen stays visible, even while input is closed.
        quitConfirmationOutline.SetActive(currentScreen == MainMenuSceneCurrentScreen.QuitConfirmation);
        for (int i = 0; i < optionElementOutline.Length; i++)
        {
            optionElementOutline[i].SetActive(currentScreen == MainMenuSceneCurrentScreen.Options && i == optionsCurrentId);
        }

        // While a tween or fade sequence owns the screen, no input is read, but the outlines above
        // still get set.
        if (!canSendInputs)
        {
            return;
        }

        switch(currentScreen)
        {
            case MainMenuSceneCurrentScreen.PressioneStart:
                // Only a left mouse click dismisses the title screen; the player inputs are not
                // read here.
                bool hasReceivedInput = false;

                if (Input.GetMouseButtonDown(0))
                {
                    hasReceivedInput = true;
                }

                if (hasReceivedInput)
                {
                    // The KonamiCode listener is blocked once the title has been dismissed.
                    code_konamiCode.BlockKonamiCode();

                    hudSFXControl_Confirmation.PlaySoundSFX(hudSFXAudioSource);
                    pressioneStart.SetActive(false);

                    // MoveCarToCenter closes input and tweens the car; the tween's completion
                    // calls CallMainMenu, which reopens input and shows the menu.
                    MoveCarToCenter();
                }

                break;
            case MainMenuSceneCurrentScreen.MainMenu:
                // The outline follows the selected button every frame, so a touch handler that
                // changes currentSelectionIndex moves it as well.
                mainMenuBtnOutline.transform.position = mainMenuBtns[currentSelectionIndex].transform.position;

                // Limiting to select are accordingly to number of buttons showed.
                if (GenericUp())
                {
                    if (hudSFXControl_Selection != null && hudSFXAudioSource != null)
                    {
                        hudSFXControl_Selection.PlaySoundSFX(hudSFXAudioSource);
                    }

                    // Looping through menu buttons forwards.
                    if (currentSelectionIndex == 0)
                    {
                        // With five buttons, pressing up on index 0 lands on 4.
                        currentSelectionIndex = mainMenuBtns.Length - 1;
                    }
                    else
                    {
                        currentSelectionIndex--;
                    }


                }
                else if (GenericDown())
                {
                    if (hudSFXControl_Selection != null && hudSFXAudioSource != null)
                    {
                        hudSFXControl_Selection.PlaySoundSFX(hudSFXAudioSource);
                    }

                    // Looping through menu buttons backwards.
                    if (currentSelectionIndex == mainMenuBtns.Length - 1)
                    {
                        // With five buttons, pressing down on index 4 returns to 0.
                        currentSelectionIndex = 0;
                    }
                    else
                    {
                        currentSelectionIndex++;
                    }

                }

                if (GenericConfirmButton())
                {
                    if (hudSFXControl_Confirmation != null && hudSFXAudioSource != null)
                    {
                        hudSFXControl_Confirmation.PlaySoundSFX(hudSFXAudioSource);
                    }

                    // If the selection was sent from touching one button, we go directly to chara select.,
                    if (currentSelectionIndex == mainMenuId_CharSelect)
                    {
                        // Player 1 joins when he has not joined yet and pressed his own Punch or
                        // Start, or whenever the press came from a touch. Otherwise player 2 can
                        // join with his own confirm. The joining player starts on slot 0 or 1, and
                        // numberPlayersInGame becomes 1 in either case.
                        if (indexPlayer1 == -1
                            && (GlobalInfo.Instance().GetPlayer1InputKeys().PunchDown || GlobalInfo.Instance().GetPlayer1InputKeys().StartDown)
                            || didButtonTap)
                        {
                            indexPlayer1 = 0;
                            lastIndexPlayer1 = 0;

                            selectorOutlinesP1.SetActive(true);
                            CheckCharactersAnimation(indexPlayer1);

                            numberPlayersInGame = 1;

                            UpdateOutlinePosition(indexPlayer1, PlayerStageInfo.PLAYER_ID.PLAYER_1);
                        }
                        else if (indexPlayer2 == -1)
                        {
                            if (GlobalInfo.Instance().GetPlayer2InputKeys().PunchDown || GlobalInfo.Instance().GetPlayer2InputKeys().StartDown)
                            {
                                indexPlayer2 = 1;
                                lastIndexPlayer2 = 1;

                                selectorOutlinesP2.SetActive(true);
                                CheckCharactersAnimation(indexPlayer2);

                                numberPlayersInGame = 1;

                                UpdateOutlinePosition(indexPlayer2, PlayerStageInfo.PLAYER_ID.PLAYER_2);
                            }
                        }

                    }

                    // The name is run later through iTween's completion on this object, so it must
                    // name a method of this controller.
                    string methodToCall = string.Empty;

                    switch (currentSelectionIndex)
                    {
                        case mainMenuId_CharSelect:
                            methodToCall = "CallCharacterSelectionMenu";
                            lastPlayerInSelection = PlayerIdFromGenericConfirmButton();
                            break;
                        case mainMenuId_Options:
                            methodToCall = "CallOptionsPanel";
                            break;
                        case mainMenuId_Controls:
                            methodToCall = "CallControlsPanel";
                            break;
                        case mainMenuId_Credits:
                            methodToCall = "CallCreditsPanel";
                            break;
                        case mainMenuId_Exit:
                            methodToCall = "CallQuitGame";
                            break;
                    }

                    // Making these button effect outside the method that calls the menu itself
                    // to make unique buttons also able to use "Call" methods.
                    //
                    // This way CharSelect will also be able to scale down when pressing enter.
                    if (!string.IsNullOrEmpty(methodToCall))
                    {
                        // The outline scales without a callback; only the button carries the
                        // method name, so the screen changes once, after the button has shrunk and
                        // grown back.
                        ScaleButtonDown(mainMenuBtnOutline.gameObject);
                        ScaleButtonDown(mainMenuBtns[currentSelectionIndex], methodToCall);
                    }
                    else
                    {
                        Debug.Log("Method to call not found.");
                    }

                    if(didButtonTap)
                    {
                        didButtonTap = false;
                    }
                }
                else if (GenericReturnButton())
                {
                    // OnTouchExitBtn selects Exit and raises the tap flag. Returning here skips
                    // the clear at the end of this method, so on the next frame
                    // GenericConfirmButton sees the flag and opens the quit confirmation with the
                    // confirm sound.
                    OnTouchExitBtn();
                    return;
                }
                break;
            case MainMenuSceneCurrentScreen.CharacterSelection:
                // 01 - CHECK IF ALL PLAYERS ARE READY.
                int countReady = 0;
                string charsDescription = string.Empty;

                for (int i = 0; i < selectableCharacters.Count; i++)
                {
                    if (selectableCharacters[i].ready)
                    {
                        countReady++;
                        charsDescription += selectableCharacters[i].playerName + ",";
                    }
                }

                // Someone is ready and all joined players are ready, so selection ends. The ready names
                // are joined with commas, and the trailing comma is removed for the analytics label.
                if (countReady > 0 && countReady >= numberPlayersInGame)
                {
                    // Remove last ',' if there's one
                    charsDescription = charsDescription.Substring(0, charsDescription.Length - 1);
                    Wave.i_numberWawes = 0; //reset the wave
                    // The event name carries the difficulty, for example "Gameplay_Normal", and
                    // the label carries the ready names: with ready slots named A and B the built
                    // string "A,B," becomes "A,B".
                    GoogleAnalyticsHelper.LogEvent("Gameplay_" + GlobalInfo.Instance().GetGameDifficulty().ToString(), charsDescription.Trim(), 1);
                    // EndSelection closes input, so this block runs only once; the rest of this
                    // frame's selection input is still processed below.
                    EndSelection();
                }
                // Player 1 joins with Start. He begins at the first selectable slot found from
                // slot 0 onward, skipping player 2's slot. Otherwise his input moves, readies or
                // unreadies him.
                if (indexPlayer1 == -1 && GlobalInfo.Instance().GetPlayer1InputKeys().StartDown)
                {
                    indexPlayer1 = FindIndexAvailable(GlobalInfo.Instance().GetPlayer1InputKeys(), 0, indexPlayer2);
                    lastIndexPlayer1 = indexPlayer1;
                    selectorOutlinesP1.SetActive(true);
                    CheckCharactersAnimation(indexPlayer1);

                    // Every join adds one, so the ready check above needs every joined player to
                    // be ready.
                    numberPlayersInGame++;

                    UpdateOutlinePosition(indexPlayer1, PlayerStageInfo.PLAYER_ID.PLAYER_1);
                }
                else
                {
                    CharacterSelectionCheckInput(GlobalInfo.Instance().GetPlayer1InputKeys(),
                                                 PlayerStageInfo.PLAYER_ID.PLAYER_1,
                                                 ref indexPlayer1, ref lastIndexPlayer1, indexPlayer2);
                }

                // Player 2 joins the same way, searching from slot 1 and skipping player 1's slot.
                if (indexPlayer2 == -1 && GlobalInfo.Instance().GetPlayer2InputKeys().StartDown)
                {
                    indexPlayer2 = FindIndexAvailable(GlobalInfo.Instance().GetPlayer2InputKeys(), 1, indexPlayer1);
                    lastIndexPlayer2 = indexPlayer2;
                    selectorOutlinesP2.SetActive(true);
                    CheckCharactersAnimation(indexPlayer2);

                    numberPlayersInGame++;

                    UpdateOutlinePosition(indexPlayer2, PlayerStageInfo.PLAYER_ID.PLAYER_2);
                }
                else
                {
                    CharacterSelectionCheckInput(GlobalInfo.Instance().GetPlayer2InputKeys(), 
                                                 PlayerStageInfo.PLAYER_ID.PLAYER_2,
                                                 ref indexPlayer2, ref lastIndexPlayer2, indexPlayer1);
                }

                // Escape backs out only while nobody is ready and player 1 has joined. Both
                // players are dropped, their previews go back to Idle, the outlines are parked on
                // slots 0 and 1 and hidden, and the main menu opens.
                if (countReady == 0 && indexPlayer1 >= 0 && Input.GetKeyDown(KeyCode.Escape))
                {
                    if (hudSFXControl_Cancel != null && hudSFXAudioSource != null)
                    {
                        hudSFXControl_Cancel.PlaySoundSFX(hudSFXAudioSource);
                    }

                        //Deselect the remaining player
                        numberPlayersInGame = 0;

                        if (indexPlayer1 >= 0)
                        {
                            if (selectableCharacters[indexPlayer1].playerPreview != null)
                            {
                                selectableCharacters[indexPlayer1].playerPreview.Play("Idle");
                            }
                            UpdateOutlinePosition(0, PlayerStageInfo.PLAYER_ID.PLAYER_1);
                            selectorOutlinesP1.SetActive(false);
                        }

                        indexPlayer1 = -1;
                        lastIndexPlayer1 = -1;

                        if (indexPlayer2 >= 0)
                        {
                            if (selectableCharacters[indexPlayer2].playerPreview != null)
                            {
                                selectableCharacters[indexPlayer2].playerPreview.Play("Idle");
                            }
                            UpdateOutlinePosition(1, PlayerStageInfo.PLAYER_ID.PLAYER_2);
                            selectorOutlinesP2.SetActive(false);
                        }

                        indexPlayer2 = -1;
                        lastIndexPlayer2 = -1;

                        // Return to main menu
                        CallMainMenu();
                }

                break;
            case MainMenuSceneCurrentScreen.Options:
                // Up and down wrap over the option rows. After the move, the highlighted outline
                // is refreshed, and on rows 1 and 2 the selected preview track starts.
                if (GenericUp())
                {
                    if (hudSFXControl_Selection != null && hudSFXAudioSource != null)
                    {
                        hudSFXControl_Selection.PlaySoundSFX(hudSFXAudioSource);
                    }

                    if (optionsCurrentId == 0)
                    {
                        optionsCurrentId = optionsElements.Length - 1;
                    }
                    else
                    {
                        optionsCurrentId -= 1;
                    }

                    if (optionElementOutline.Length == optionsElements.Length)
                    {
                        ConfigureOptionsOutline();
                    }

                    // Start previewing music.
                    if (hudBGMAudioSource != null && optionBGMPreviews != null && optionBGMPreviews.Count > 0 &&
                        currentBGMPreviewId >= 0 && currentBGMPreviewId < optionBGMPreviews.Count)
                    {
                        // Rows 1 and 2 are music volume and track choice, so the selected track is
                        // audible while these rows are adjusted.
                        if (optionsCurrentId == 1 || optionsCurrentId == 2)
                        {
                            // Plays the track when the source is stopped on this clip or holds
                            // another clip. A copy already running is left alone, so moving
                            // between rows 1 and 2 does not restart it.
                            if (hudBGMAudioSource.clip == optionBGMPreviews[currentBGMPreviewId].acp_audio.audioC_audioClip
                                && !hudBGMAudioSource.isPlaying ||
                                hudBGMAudioSource.clip != optionBGMPreviews[currentBGMPreviewId].acp_audio.audioC_audioClip)
                            {
                                optionBGMPreviews[currentBGMPreviewId].acp_audio.PlaySoundBGM(hudBGMAudioSource);
                            }
                        }
                    }
                }
                else if (GenericDown())
                {
                    if (hudSFXControl_Selection != null && hudSFXAudioSource != null)
                    {
                        hudSFXControl_Selection.PlaySoundSFX(hudSFXAudioSource);
                    }

                    if (optionsCurrentId == optionsElements.Length - 1)
                    {
                        optionsCurrentId = 0;
                    }
                    else
                    {
                        optionsCurrentId += 1;
                    }

                    if (optionElementOutline.Length == optionsElements.Length)
                    {
                        ConfigureOptionsOutline();
                    }

                    // Start previewing music.
                    if (hudBGMAudioSource != null && optionBGMPreviews != null && optionBGMPreviews.Count > 0 &&
                        currentBGMPreviewId >= 0 && currentBGMPreviewId < optionBGMPreviews.Count)
                    {
                        if (optionsCurrentId == 1 || optionsCurrentId == 2)
                        {
                            if (hudBGMAudioSource.clip == optionBGMPreviews[currentBGMPreviewId].acp_audio.audioC_audioClip
                                && !hudBGMAudioSource.isPlaying ||
                                hudBGMAudioSource.clip != optionBGMPreviews[currentBGMPreviewId].acp_audio.audioC_audioClip)
                            {
                                optionBGMPreviews[currentBGMPreviewId].acp_audio.PlaySoundBGM(hudBGMAudioSource);
                            }
                        }
                    }
                }

                // Leaving saves nothing further here; the volume handlers have already saved each
                // step as it was made.
                if (GenericReturnButton())
                {
                    if (hudSFXControl_Cancel != null && hudSFXAudioSource != null)
                    {
                        hudSFXControl_Cancel.PlaySoundSFX(hudSFXAudioSource);
                    }

                    CallMainMenu();
                }

                // Left and right act by row: 0 is effects volume with an audible sample, 1 is
                // music volume, 2 is the preview track and 3 is difficulty. Any other row ignores
                // them.
                if (GenericLeft())
                {
                    switch (optionsCurrentId)
                    {
                        case 0:
                            ChangeSFXVolume(false);
                            
                            if(optionSfxPreviewAudioSource != null && optionSfxPreviews != null && optionSfxPreviews.Count > 0)
                            {
                                optionSfxPreviewAudioSource.Stop();
                                AudioClipPlus.SelectAudioClip(optionSfxPreviews).PlaySoundSFX(optionSfxPreviewAudioSource);
                            }
                            break;
                        case 1:
                            ChangeMusicVolume(false);
                            break;
                        case 2:
                            ChangeBGMPreview(false);
                            break;
                        case 3:
                            ChangeGameDifficulty(false);
                            break;
                    }
                }
                else if (GenericRight())
                {
                    switch (optionsCurrentId)
                    {
                        case 0:
                            ChangeSFXVolume(true);
                            
                            if(optionSfxPreviewAudioSource != null && optionSfxPreviews != null && optionSfxPreviews.Count > 0)
                            {
                                optionSfxPreviewAudioSource.Stop();
                                AudioClipPlus.SelectAudioClip(optionSfxPreviews).PlaySoundSFX(optionSfxPreviewAudioSource);
                            }

                            break;
                        case 1:
                            ChangeMusicVolume(true);
                            break;
                        case 2:
                            ChangeBGMPreview(true);
                            break;
                        case 3:
                            ChangeGameDifficulty(true);
                            break;
                    }
                }
                break;
            case MainMenuSceneCurrentScreen.Controls:
                if (GenericReturnButton())
                {
                    if (hudSFXControl_Cancel != null && hudSFXAudioSource != null)
                    {
                        hudSFXControl_Cancel.PlaySoundSFX(hudSFXAudioSource);
                    }

                    CallMainMenu();
                }
                break;
            case MainMenuSceneCurrentScreen.Credits:
                // While the credits sit below the end y they rise each frame, faster while confirm
                // is held. Once there they are pinned to the end y, and a confirm logs an
                // analytics event and opens a web page.
                if (creditsContent.transform.localPosition.y < creditsEndPositionY)
                {
                    Vector3 newCreditsContentPosition = creditsContent.transform.localPosition;
                    float finalCreditsScrollSpeed = creditsScrollSpeed;

                    if (GenericConfirmButtonPress())
                    {
                        finalCreditsScrollSpeed += creditsScrollSpeedBoost;
                    }

                    newCreditsContentPosition.y += finalCreditsScrollSpeed * Time.deltaTime;
                    creditsContent.transform.localPosition = newCreditsContentPosition;
                }
                else
                {
                    creditsContent.transform.localPosition = new Vector3(creditsContent.transform.localPosition.x,
                                                                creditsEndPositionY,
                                                                creditsContent.transform.localPosition.z);

                    if (GenericConfirmButton())
                    {
                        GoogleAnalyticsHelper.LogEvent("Menu_Creditos", "Acesso_Catarse", 1);
                        Application.OpenURL("http://game.example/jogo");
                    }
                }

                if (GenericReturnButton())
                {
                    if (hudSFXControl_Cancel != null && hudSFXAudioSource != null)
                    {
                        hudSFXControl_Cancel.PlaySoundSFX(hudSFXAudioSource);
                    }

                    CallMainMenu();
                }


                // A left click anywhere also leaves the credits, as the return button does.
                if (Input.GetMouseButtonDown(0))
                {
                    if (hudSFXControl_Cancel != null && hudSFXAudioSource != null)
                    {
                        hudSFXControl_Cancel.PlaySoundSFX(hudSFXAudioSource);
                    }

                    CallMainMenu();
                }
                break;
            case MainMenuSceneCurrentScreen.QuitConfirmation:
                // The outline follows the highlighted choice every frame.
                quitConfirmationOutline.transform.position = quitConfirmationButtons[quitConfirmationBtnId].transform.position;

                // Limiting select areas accordingly to number of buttons showed.
                if (GenericUp())
                {
                    if (hudSFXControl_Selection != null && hudSFXAudioSource != null)
                    {
                        hudSFXControl_Selection.PlaySoundSFX(hudSFXAudioSource);
                    }

                    //Looping through menu buttons forwards.
                    if (quitConfirmationBtnId == 0)
                    {
                        // With two buttons, up and down both toggle between 0 and 1.
                        quitConfirmationBtnId = quitConfirmationButtons.Length - 1;
                    }
                    else
                    {
                        quitConfirmationBtnId--;
                    }
                }
                else if (GenericDown())
                {
                    if (hudSFXControl_Selection != null && hudSFXAudioSource != null)
                    {
                        hudSFXControl_Selection.PlaySoundSFX(hudSFXAudioSource);
                    }

                    //Looping through menu buttons backwards.
                    if (quitConfirmationBtnId == quitConfirmationButtons.Length - 1)
                    {
                        quitConfirmationBtnId = 0;
                    }
                    else
                    {
                        quitConfirmationBtnId++;
                    }

                }

                if (GenericConfirmButton())
                {
                    string methodToCall = string.Empty;

                    // Choice 0 plays the confirm sound and quits; choice 1 plays the cancel sound
                    // and goes back. Either method runs only after the button's scale tween
                    // completes.
                    switch (quitConfirmationBtnId)
                    {
                        case 0:
                            methodToCall = "ConfirmQuitGame";

                            if (hudSFXControl_Confirmation != null && hudSFXAudioSource != null)
                            {
                                hudSFXControl_Confirmation.PlaySoundSFX(hudSFXAudioSource);
                            }

                            break;
                        case 1:
                            methodToCall = "CallMainMenu";

                            if (hudSFXControl_Cancel != null && hudSFXAudioSource != null)
                            {
                                hudSFXControl_Cancel.PlaySoundSFX(hudSFXAudioSource);
                            }

                            break;
                    }

                    // Making these button effect outside the method that calls the menu itself
                    // to make unique buttons also able to use "Call" methods.
                    //
                    // This way CharSelect will also be able to scale down when pressing enter.
                    if (!string.IsNullOrEmpty(methodToCall))
                    {
                        ScaleButtonDown(quitConfirmationOutline.gameObject);
                        ScaleButtonDown(quitConfirmationButtons[quitConfirmationBtnId], methodToCall);
                    }
                    else
                    {
                        Debug.Log("Method to call not found.");
                    }

                    if(didButtonTap)
                    {
                        didButtonTap = false;
                    }
                }
                else if (GenericReturnButton())
                {
                    if (hudSFXControl_Cancel != null && hudSFXAudioSource != null)
                    {
                        hudSFXControl_Cancel.PlaySoundSFX(hudSFXAudioSource);
                    }

                    CallMainMenu();
                }

                break;
        }

        // Clears any tap no branch consumed, so a touch is read in a single pass; only the Exit
        // path above returns early to carry it into one more.
        if(didButtonTap)
        {
            didButtonTap = false;
        }
    }

    private void CharacterSelectionCheckInput(UserInputKeys playerInput, PlayerStageInfo.PLAYER_ID player,
                                  ref int playerIndex, ref int lastPlayerIndex, int anotherPlayerIndex)
    {
        // A player who has not joined (index −1) gets nothing here except the animation check at
        // the end, which ignores −1.
        if (playerInput != null && playerIndex >= 0 && playerIndex < selectableCharacters.Count)
        {
            // A direction press or a touch while the player is not ready tries to move the
            // selection.
            if ((playerInput.LeftDown || playerInput.RightDown || playerInput.UpDown || playerInput.DownDown || didButtonTap) &&
                !selectableCharacters[playerIndex].ready)
            {
                // After a character touch, playerIndex already holds the touched slot. With no
                // direction pressed, FindIndexAvailable returns it unchanged if it is selectable
                // and free, so the branch below sees a move.
                playerIndex = FindIndexAvailable(playerInput, playerIndex, anotherPlayerIndex);

                // The outline is placed on the slot even when the index did not change.
                GameObject outline = UpdateOutlinePosition(playerIndex, player);
                // On a real move, the previous slot goes back to Idle (a touch before player one
                // has joined joins him here), and the outline snaps onto the new slot.
                if (lastPlayerIndex != playerIndex)
                {
                    if (lastPlayerIndex == -1)
                    {
                        numberPlayersInGame++;
                    }
                    else if (selectableCharacters[lastPlayerIndex].playerPreview != null)
                    {
                        selectableCharacters[lastPlayerIndex].playerPreview.Play("Idle");
                    }
                    lastPlayerIndex = playerIndex;

                    hudSFXControl_Selection.PlaySoundSFX(hudSFXAudioSource);

                    GameObject go = selectableCharacters[playerIndex].gameObject;
                    outline.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, go.transform.position.z);

                }
                else if (selectableCharacters[playerIndex].isSelectable)
                {
                    // When the index did not change, such as a second touch on the held portrait
                    // or a direction with no other free slot, a selectable slot is readied
                    // instead. GlobalInfo is keyed by playerId, not by the slot number.
                    int selectId = selectableCharacters[playerIndex].playerId;
                    selectableCharacters[playerIndex].ready = true;
                    GlobalInfo.Instance().GetSelectableCharacter(selectId).SetPlayerSelected(player);

                    // The voice line comes from the global character's selectionAudio and plays on
                    // the slot's own audio source; it is skipped when nothing is picked.
                    AudioClipPlus voiceSelect = AudioClipPlus.SelectAudioClip(
                        GlobalInfo.Instance().GetSelectableCharacter(selectId).selectionAudio
                        );

                    if(voiceSelect != null)
                    {
                        voiceSelect.PlaySoundSFX(selectableCharacters[playerIndex].playerAudioSource);
                    }

                }
            }
            else if ((playerInput.StartDown || playerInput.PunchDown || didButtonTap) &&
                     selectableCharacters[playerIndex].isSelectable)
            {
                //Character is ready
                int selectId = selectableCharacters[playerIndex].playerId;
                // Start, Punch or a touch readies the current slot, but only if it is selectable.
                // The global character then records this player as its owner.
                selectableCharacters[playerIndex].ready = true;
                GlobalInfo.Instance().GetSelectableCharacter(selectId).SetPlayerSelected(player);

                AudioClipPlus voiceSelect = AudioClipPlus.SelectAudioClip(
                    GlobalInfo.Instance().GetSelectableCharacter(selectId).selectionAudio
                    );

                if(voiceSelect != null)
                {
                    voiceSelect.PlaySoundSFX(selectableCharacters[playerIndex].playerAudioSource);
                }
            }
            else if (playerInput.JumpDown && selectableCharacters[playerIndex].ready)
            {
                //Character is not ready
                int selectId = selectableCharacters[playerIndex].playerId;
                // Jump undoes ready and clears the global owner; Jump while not ready does nothing
                // in this method.
                selectableCharacters[playerIndex].ready = false;
                GlobalInfo.Instance().GetSelectableCharacter(selectId).SetPlayerSelected(PlayerStageInfo.PLAYER_ID.NONE);
            }
        }

        // Runs on every call, so the held slot's preview keeps its Combo animation going.
        CheckCharactersAnimation(playerIndex);
    }

    /// <summary>
    /// Returns the slot to move to or join on, never the other player's slot and never a locked
    /// one.
    /// </summary>
    private int FindIndexAvailable(UserInputKeys playerInput, int currentIndex, int anotherPlayerIndex)
    {
        int newIndex = currentIndex;
        // A direction looks from the next slot back (Left/Up) or on (Right/Down), wrapping; a join
        // or a tap looks on from the given slot. Locked slots and the other player's slot are skipped.
        int count = selectableCharacters.Count;
        // Left or Up steps backward through the slots; Right, Down or no direction steps forward.
        int step = (playerInput.LeftDown || playerInput.UpDown) ? -1 : 1;
        // A direction starts probing one slot away, so the current slot is skipped. A join or tap
        // starts at 0 and tries the current slot first.
        int first = (step < 0 || playerInput.RightDown || playerInput.DownDown) ? 1 : 0;
        for (int i = first; i < count; i++)
        {
            // With 8 slots, current 2 and Left, the probes are 1, 0, then (2 − 3) % 8 = −1, +8 =
            // 7. The double modulo keeps negative results in range. With Right from 7, the first
            // probe is 8 % 8 = 0.
            int index = ((currentIndex + step * i) % count + count) % count;
            if (selectableCharacters[index].isSelectable && index != anotherPlayerIndex)
            {
                return index;
            }
        }

        // If every probe fails, including when the list is empty, the current index comes back
        // unchanged.
        return newIndex;
    }

	/// <summary>
	/// Polls players 1 to 4 in order for this frame's Down press, skipping any player whose input
	/// object is null. Any one of them moves the shared menu; GenericUp, GenericLeft and
	/// GenericRight follow the same pattern.
	/// </summary>
	public bool GenericDown()
	{
		if(GlobalInfo.Instance().GetPlayer1InputKeys() != null && GlobalInfo.Instance().GetPlayer1InputKeys().DownDown)
		{
			return true;
		}
		else if(GlobalInfo.Instance().GetPlayer2InputKeys() != null && GlobalInfo.Instance().GetPlayer2InputKeys().DownDown)
		{
			return true;
		}	
		else if(GlobalInfo.Instance().GetPlayer3InputKeys() != null && GlobalInfo.Instance().GetPlayer3InputKeys().DownDown)
		{
			return true;
		}
		else if(GlobalInfo.Instance().GetPlayer4InputKeys() != null && GlobalInfo.Instance().GetPlayer4InputKeys().DownDown)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same polling as GenericDown, for the Up press.
	/// </summary>
	public bool GenericUp()
	{
		if(GlobalInfo.Instance().GetPlayer1InputKeys() != null && GlobalInfo.Instance().GetPlayer1InputKeys().UpDown)
		{
			return true;
		}
		else if(GlobalInfo.Instance().GetPlayer2InputKeys() != null && GlobalInfo.Instance().GetPlayer2InputKeys().UpDown)
		{
			return true;
		}	
		else if(GlobalInfo.Instance().GetPlayer3InputKeys() != null && GlobalInfo.Instance().GetPlayer3InputKeys().UpDown)
		{
			return true;
		}
		else if(GlobalInfo.Instance().GetPlayer4InputKeys() != null && GlobalInfo.Instance().GetPlayer4InputKeys().UpDown)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same polling as GenericDown, for the Left press.
	/// </summary>
	public bool GenericLeft()
	{
		if(GlobalInfo.Instance().GetPlayer1InputKeys() != null && GlobalInfo.Instance().GetPlayer1InputKeys().LeftDown)
		{
			return true;
		}
		else if(GlobalInfo.Instance().GetPlayer2InputKeys() != null && GlobalInfo.Instance().GetPlayer2InputKeys().LeftDown)
		{
			return true;
		}	
		else if(GlobalInfo.Instance().GetPlayer3InputKeys() != null && GlobalInfo.Instance().GetPlayer3InputKeys().LeftDown)
		{
			return true;
		}
		else if(GlobalInfo.Instance().GetPlayer4InputKeys() != null && GlobalInfo.Instance().GetPlayer4InputKeys().LeftDown)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same polling as GenericDown, for the Right press.
	/// </summary>
	public bool GenericRight()
	{
		if(GlobalInfo.Instance().GetPlayer1InputKeys() != null && GlobalInfo.Instance().GetPlayer1InputKeys().RightDown)
		{
			return true;
		}
		else if(GlobalInfo.Instance().GetPlayer2InputKeys() != null && GlobalInfo.Instance().GetPlayer2InputKeys().RightDown)
		{
			return true;
		}	
		else if(GlobalInfo.Instance().GetPlayer3InputKeys() != null && GlobalInfo.Instance().GetPlayer3InputKeys().RightDown)
		{
			return true;
		}
		else if(GlobalInfo.Instance().GetPlayer4InputKeys() != null && GlobalInfo.Instance().GetPlayer4InputKeys().RightDown)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Return is Jump on any player's input or the Escape key; the touch flag does not count.
	/// </summary>
	public bool GenericReturnButton()
	{
		if(GlobalInfo.Instance().GetPlayer1InputKeys() != null && GlobalInfo.Instance().GetPlayer1InputKeys().JumpDown)
		{
			return true;
		}
		else if(GlobalInfo.Instance().GetPlayer2InputKeys() != null && GlobalInfo.Instance().GetPlayer2InputKeys().JumpDown)
		{
			return true;
		}	
		else if(GlobalInfo.Instance().GetPlayer3InputKeys() != null && GlobalInfo.Instance().GetPlayer3InputKeys().JumpDown)
		{
			return true;
		}
		else if(GlobalInfo.Instance().GetPlayer4InputKeys() != null && GlobalInfo.Instance().GetPlayer4InputKeys().JumpDown)
		{
			return true;
		}
		else if(Input.GetKeyDown(KeyCode.Escape))
		{
			return true;
		}
		return false;
	}
    
    // In case we need to know from which player the action come, he is an example.
    public PlayerStageInfo.PLAYER_ID PlayerIdGenericReturnButton()
    {
		// Same order as GenericReturnButton, but Escape is not checked, so an Escape-only press
		// yields NONE. The lowest-numbered player wins when several press at once.
		if(GlobalInfo.Instance().GetPlayer1InputKeys() != null && GlobalInfo.Instance().GetPlayer1InputKeys().JumpDown)
		{
			return PlayerStageInfo.PLAYER_ID.PLAYER_1;
		}	
		else if(GlobalInfo.Instance().GetPlayer2InputKeys() != null && GlobalInfo.Instance().GetPlayer2InputKeys().JumpDown)
		{
			return PlayerStageInfo.PLAYER_ID.PLAYER_2;
		}	
		else if(GlobalInfo.Instance().GetPlayer3InputKeys() != null && GlobalInfo.Instance().GetPlayer3InputKeys().JumpDown)
		{
			return PlayerStageInfo.PLAYER_ID.PLAYER_3;
		}
		else if(GlobalInfo.Instance().GetPlayer4InputKeys() != null && GlobalInfo.Instance().GetPlayer4InputKeys().JumpDown)
		{
			return PlayerStageInfo.PLAYER_ID.PLAYER_4;
		}
		return PlayerStageInfo.PLAYER_ID.NONE;
    }

	/// <summary>
	/// Confirm is Punch or Start on any player, or a pending touch tap. The tap is checked last, so
	/// it counts even when no player input object exists.
	/// </summary>
	public bool GenericConfirmButton()
	{
        if(GlobalInfo.Instance().GetPlayer1InputKeys() != null)
		{
			if(GlobalInfo.Instance().GetPlayer1InputKeys().PunchDown || 
				GlobalInfo.Instance().GetPlayer1InputKeys().StartDown	)
			{
				return true;
			}
			
		}
		
		if(GlobalInfo.Instance().GetPlayer2InputKeys() != null)
		{
			if(GlobalInfo.Instance().GetPlayer2InputKeys().PunchDown || 
				GlobalInfo.Instance().GetPlayer2InputKeys().StartDown	)
			{
				return true;
			}
			
		}
		
		if(GlobalInfo.Instance().GetPlayer3InputKeys() != null)
		{
			if(GlobalInfo.Instance().GetPlayer3InputKeys().PunchDown || 
				GlobalInfo.Instance().GetPlayer3InputKeys().StartDown	)
			{
				return true;
			}
			
		}
		
		if(GlobalInfo.Instance().GetPlayer4InputKeys() != null)
		{
			if(GlobalInfo.Instance().GetPlayer4InputKeys().PunchDown || 
				GlobalInfo.Instance().GetPlayer4InputKeys().StartDown	)
			{
				return true;
			}
			
		}

        if (didButtonTap)
        {
            return true;
        }

		return false;
	}

    /// <summary>
    /// Same order as GenericConfirmButton without the tap, so a touch-only confirm gives NONE.
    /// </summary>
    public PlayerStageInfo.PLAYER_ID PlayerIdFromGenericConfirmButton()
    {
        if (GlobalInfo.Instance().GetPlayer1InputKeys() != null)
        {
            if (GlobalInfo.Instance().GetPlayer1InputKeys().PunchDown ||
                GlobalInfo.Instance().GetPlayer1InputKeys().StartDown)
            {
                return PlayerStageInfo.PLAYER_ID.PLAYER_1;
            }

        }

        if (GlobalInfo.Instance().GetPlayer2InputKeys() != null)
        {
            if (GlobalInfo.Instance().GetPlayer2InputKeys().PunchDown ||
                GlobalInfo.Instance().GetPlayer2InputKeys().StartDown)
            {
                return PlayerStageInfo.PLAYER_ID.PLAYER_2;
            }

        }

        if (GlobalInfo.Instance().GetPlayer3InputKeys() != null)
        {
            if (GlobalInfo.Instance().GetPlayer3InputKeys().PunchDown ||
                GlobalInfo.Instance().GetPlayer3InputKeys().StartDown)
            {
                return PlayerStageInfo.PLAYER_ID.PLAYER_3;
            }

        }

        if (GlobalInfo.Instance().GetPlayer4InputKeys() != null)
        {
            if (GlobalInfo.Instance().GetPlayer4InputKeys().PunchDown ||
                GlobalInfo.Instance().GetPlayer4InputKeys().StartDown)
            {
                return PlayerStageInfo.PLAYER_ID.PLAYER_4;
            }

        }

        return PlayerStageInfo.PLAYER_ID.NONE;
    }

	/// <summary>
	/// Reads held flags rather than just-pressed ones, for the credits speed boost that lasts while
	/// the button is down. Touches are not counted.
	/// </summary>
	public bool GenericConfirmButtonPress()
	{
        if(GlobalInfo.Instance().GetPlayer1InputKeys() != null)
		{
			if(GlobalInfo.Instance().GetPlayer1InputKeys().PunchPressed || 
				GlobalInfo.Instance().GetPlayer1InputKeys().StartPressed	)
			{
				return true;
			}
			
		}
		
		if(GlobalInfo.Instance().GetPlayer2InputKeys() != null)
		{
			if(GlobalInfo.Instance().GetPlayer2InputKeys().PunchPressed || 
				GlobalInfo.Instance().GetPlayer2InputKeys().StartPressed	)
			{
				return true;
			}
			
		}
		
		if(GlobalInfo.Instance().GetPlayer3InputKeys() != null)
		{
			if(GlobalInfo.Instance().GetPlayer3InputKeys().PunchPressed || 
				GlobalInfo.Instance().GetPlayer3InputKeys().StartPressed	)
			{
				return true;
			}
			
		}
		
		if(GlobalInfo.Instance().GetPlayer4InputKeys() != null)
		{
			if(GlobalInfo.Instance().GetPlayer4InputKeys().PunchPressed || 
				GlobalInfo.Instance().GetPlayer4InputKeys().StartPressed	)
			{
				return true;
			}
			
		}

		return false;
	}

    /// <summary>
    /// Turns on only the outline at optionsCurrentId and hides the rest, comparing by reference and
    /// touching only outlines whose state must change. optionsCurrentId must be a valid index into
    /// optionElementOutline.
    /// </summary>
    private void ConfigureOptionsOutline()
    {
        foreach (GameObject outline in optionElementOutline)
        {
            if (outline == optionElementOutline[optionsCurrentId] && !outline.activeSelf)
            {
                outline.SetActive(true);
            }
            else if (outline != optionElementOutline[optionsCurrentId] && outline.activeSelf)
            {
                outline.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Starts Combo only when it is not already playing, so calling this every frame lets the
    /// animation run instead of restarting it. Out-of-range indices and slots without a preview are
    /// ignored.
    /// </summary>
    public void CheckCharactersAnimation(int playerIndex)
    {
        if (playerIndex >= 0 && playerIndex < selectableCharacters.Count &&
            selectableCharacters[playerIndex].playerPreview != null && 
            !selectableCharacters[playerIndex].playerPreview.IsPlaying("Combo"))
        {
            selectableCharacters[playerIndex].playerPreview.Play("Combo");
        }
    }

    /// <summary>
    /// playerIndex must be a valid slot, since it is used without a range check. The outline is
    /// activated, its arrow child chosen, moved onto the slot and returned.
    /// </summary>
    public GameObject UpdateOutlinePosition(int playerIndex, PlayerStageInfo.PLAYER_ID player)
    {
        GameObject go = selectableCharacters[playerIndex].gameObject;

        GameObject selectorOutlines = null;
        if (player == PlayerStageInfo.PLAYER_ID.PLAYER_1)
        {
            selectorOutlines = selectorOutlinesP1;
        }
        else
        {
            selectorOutlines = selectorOutlinesP2;
        }
        
        if (!selectorOutlines.activeSelf)
        {
            selectorOutlines.SetActive(true);
        }

        Transform selectCima, selectBaixo;
        
        // The children named Cima and Baixo are optional; if either is missing, the outline is
        // only moved.
        selectCima = selectorOutlines.transform.FindChild("Cima");
        selectBaixo = selectorOutlines.transform.FindChild("Baixo");

        if (selectCima != null && selectBaixo != null)
        {
            // The first half of the slots shows Cima and the rest Baixo. With 8 slots, 8 / 2 = 4
            // splits them 0–3 and 4–7; with 5, integer division gives 2, so 0–1 and 2–4.
            if (playerIndex < selectableCharacters.Count/2)
            {
                selectCima.gameObject.SetActive(true);
                selectBaixo.gameObject.SetActive(false);
            }
            else
            {
                selectCima.gameObject.SetActive(false);
                selectBaixo.gameObject.SetActive(true);
            }
        }
        
        selectorOutlines.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, go.transform.position.z);
        
        return selectorOutlines;
    }

    // Handling the movement of the relevant parallax image.
    public void RollBackground()
    {
        // Nothing moves while canRollBackground is false, including after the hand-off to the
        // level transition.
        if (canRollBackground)
        {
            if (currentBGObject)
            {
                // Only the lead tile moves; its partner is repositioned from it below, so the gap
                // stays exactly parallaxSizeX.
                currentBGObject.transform.localPosition = new Vector3(currentBGObject.transform.localPosition.x - (parallaxSpeed * Time.deltaTime),
                                                   currentBGObject.transform.localPosition.y,
                                                   currentBGObject.transform.localPosition.z);
            }

            if (parallaxBG_01 && parallaxBG_02)
            {
                if (parallaxBG_01 == currentBGObject)
                {
                    parallaxBG_02.transform.localPosition = new Vector3(parallaxBG_01.transform.localPosition.x + parallaxSizeX,
                                               parallaxBG_01.transform.localPosition.y,
                                               parallaxBG_01.transform.localPosition.z);
                }
                else if(parallaxBG_02 == currentBGObject)
                {
                     parallaxBG_01.transform.localPosition = new Vector3(parallaxBG_02.transform.localPosition.x + parallaxSizeX,
                                               parallaxBG_02.transform.localPosition.y,
                                               parallaxBG_02.transform.localPosition.z);
                }

                // A tile hands the lead to its partner once its x is at or below
                // parallaxResetPositionX. With parallaxSizeX 9.6, speed 5 and a reset x of −9.6,
                // tile 01 goes from 0 to −9.6 in about 1.92 s. Tile 02, then at 0, becomes the
                // lead, and tile 01 is placed 9.6 behind it next frame.
                if (parallaxBG_01.transform.localPosition.x <= parallaxResetPositionX)
                {
                    currentBGObject = parallaxBG_02;

                    // A pending level transition is taken at the wrap. Scrolling stops, tile 02 is
                    // snapped to 0 and tile 01 to parallaxSizeX, and PrepareLevelTransition
                    // starts. Returning skips the second layer for this frame.
                    if (callGameplayScenario)
                    {
                        canRollBackground = false;

                        parallaxBG_01.transform.localPosition =
                            new Vector3(parallaxSizeX,
                                        parallaxBG_02.transform.localPosition.y,
                                        parallaxBG_02.transform.localPosition.z);

                        parallaxBG_02.transform.localPosition =
                            new Vector3(0.0f,
                                        parallaxBG_02.transform.localPosition.y,
                                        parallaxBG_02.transform.localPosition.z);

                        StartCoroutine("PrepareLevelTransition");
                        return;
                    }
                }

                // Mirror of the check above with the two tiles' roles swapped.
                if (parallaxBG_02.transform.localPosition.x <= parallaxResetPositionX)
                {
                    currentBGObject = parallaxBG_01;

                    if (callGameplayScenario)
                    {
                        canRollBackground = false;

                        parallaxBG_02.transform.localPosition =
                            new Vector3(parallaxSizeX,
                                        parallaxBG_01.transform.localPosition.y,
                                        parallaxBG_01.transform.localPosition.z);

                        parallaxBG_01.transform.localPosition =
                            new Vector3(0.0f, 
                                        parallaxBG_01.transform.localPosition.y, 
                                        parallaxBG_01.transform.localPosition.z);

                        StartCoroutine("PrepareLevelTransition");
                        return;
                    }
                }
            }
            
            // SEGUNDO PARALLAX DE BG
            if (currentBGObject_2)
            {
                // The second pair loops the same way at parallaxSpeed_2, but it never triggers the
                // level transition.
                currentBGObject_2.transform.localPosition = new Vector3(currentBGObject_2.transform.localPosition.x - (parallaxSpeed_2 * Time.deltaTime),
                                                   currentBGObject_2.transform.localPosition.y,
                                                   currentBGObject_2.transform.localPosition.z);
            }

            if (parallaxBG_03 && parallaxBG_04)
            {
                if (parallaxBG_03 == currentBGObject_2)
                {
                    parallaxBG_04.transform.localPosition = new Vector3(parallaxBG_03.transform.localPosition.x + parallaxSizeX,
                                               parallaxBG_03.transform.localPosition.y,
                                               parallaxBG_03.transform.localPosition.z);
                }
                else if(parallaxBG_04 == currentBGObject_2)
                {
                     parallaxBG_03.transform.localPosition = new Vector3(parallaxBG_04.transform.localPosition.x + parallaxSizeX,
                                               parallaxBG_04.transform.localPosition.y,
                                               parallaxBG_04.transform.localPosition.z);
                }

                if (parallaxBG_03.transform.localPosition.x <= parallaxResetPositionX)
                {
                    currentBGObject_2 = parallaxBG_04;
                }

                if (parallaxBG_04.transform.localPosition.x <= parallaxResetPositionX)
                {
                    currentBGObject_2 = parallaxBG_03;
                }
            }
        }

    }

    /// <summary>
    /// The first pair is required for any scrolling. The second pair is optional: if either of its
    /// tiles is missing, it has no lead and stays still.
    /// </summary>
    public void StartBackgroundRolling()
    {
        // ------------ PARALLAX RELATED -----------------
        if (parallaxBG_01 && parallaxBG_02)
        {
            currentBGObject = parallaxBG_01;
            
            if(parallaxBG_03 && parallaxBG_04)
            {
                currentBGObject_2 = parallaxBG_03;
            }

            canRollBackground = true;
        }
        else
        {
            canRollBackground = false;
        }
    }

    public void SetCarInTheLeft()
    {
        carObject.transform.position = carPivot_Left.position;
    }

    public void SetCarInTheCenter()
    {
        carObject.transform.position = carPivot_Center.position;
    }

    /// <summary>
    /// Input stays closed for the whole drive. CallMainMenu, named as the tween's completion,
    /// reopens it and shows the menu.
    /// </summary>
    public void MoveCarToCenter()
    {
        canSendInputs = false;
        SetCarInTheLeft();
        Hashtable hash = new Hashtable();

        hash.Add("easeType", iTween.EaseType.easeOutQuad);
        hash.Add("position", carPivot_Center.position);
        hash.Add("speed", carSpeedBeginning);
        hash.Add("oncomplete", "CallMainMenu");
        hash.Add("oncompletetarget", this.gameObject);

        iTween.MoveTo(carObject, hash);
    }

    /// <summary>
    /// Three tweens are chained by their completion names. This leg runs linearly to center_2 at
    /// carSpeedMiddle; MoveCarToRight then eases in at carSpeedEnd; and that completion calls
    /// LoadGameScene.
    /// </summary>
    public void PrepareCarAcceleration()
    {
        bgBlocker.gameObject.SetActive(false);
        SetCarInTheCenter();
        Hashtable hash = new Hashtable();

        hash.Add("easeType", iTween.EaseType.linear);
        hash.Add("position", carPivot_Center_2.position);
        hash.Add("speed", carSpeedMiddle);
        hash.Add("oncomplete", "MoveCarToRight");
        hash.Add("oncompletetarget", this.gameObject);
        
        iTween.MoveTo(carObject, hash);
    }
    
    public void MoveCarToRight()
    {
        Hashtable hash = new Hashtable();

        hash.Add("easeType", iTween.EaseType.easeInQuad);
        hash.Add("position", carPivot_Right.position);
        hash.Add("speed", carSpeedEnd);
        hash.Add("oncomplete", "LoadGameScene");
        hash.Add("oncompletetarget", this.gameObject);

        iTween.MoveTo(carObject, hash);
    }

    /// <summary>
    /// Alpha is forced to 1 first so the fade-out starts from fully visible. EndSelection runs by
    /// name when the fade ends.
    /// </summary>
    public void CallEndSelection()
    {
        // Setup
        SetAlpha(characterSelectionMenuObjectsToFade, characterSelectionMenuTextsToFade, 1.0f);

        StartCoroutine(FadeOutObjects(characterSelectionMenuObjectsToFade, characterSelectionMenuTextsToFade, "EndSelection"));
    }

    public void EndSelection()
    {
        // Closing input stops the ready check in InputControl from firing again on later frames.
        canSendInputs = false;

        // The music change is skipped unless all three references are set, and the selection music
        // then keeps playing.
        if (hudSFXControl_Sertao != null && hudBGMControl_CharSelection != null &&
            changeMusic_SelectSertao != null)
        {
            changeMusic_SelectSertao.acp_firstMusic = hudBGMControl_CharSelection;
            changeMusic_SelectSertao.audioSource_secondMusic = hudSFXControl_Sertao;
            changeMusic_SelectSertao.StartChangeMusic();
        }

        StartCoroutine("DismissCharacterSelectionButtonsEffect");
    }

    /// <summary>
    /// Timing: a 1 s pause, the portraits slide off over dismissSelectionBTNsSpeed seconds, another
    /// 1 s, the panels are hidden, 0.5 s more, and then the blocker fades and LoadGameScene
    /// follows.
    /// </summary>
    private IEnumerator DismissCharacterSelectionButtonsEffect()
    {
        yield return new WaitForSeconds(1.0f);

        selectorOutlinesP1.SetActive(false);
        selectorOutlinesP2.SetActive(false);

        // ------------ MOVING THE CIRCLES NO SABER (PORTRAITS)---------
        if (selectableCharacters.Count % 2 == 0)
        {
            // Move half to left.
            int firstElements = selectableCharacters.Count / 2;
            // Even count: with 8 slots, slots 0–3 slide 30 units left and 4–7 slide 30 units
            // right.
            for (int i = 0; i < firstElements; i++)
            {
                iTween.MoveTo(selectableCharacters[i].gameObject, 
                              new Vector3(selectableCharacters[i].transform.position.x - 30.0f,
                                          selectableCharacters[i].transform.position.y,
                                          selectableCharacters[i].transform.position.z), dismissSelectionBTNsSpeed);
            }

            // Move half to right.
            for (int i = firstElements; i < selectableCharacters.Count; i++)
            {
                iTween.MoveTo(selectableCharacters[i].gameObject, 
                              new Vector3(selectableCharacters[i].transform.position.x + 30.0f,
                                          selectableCharacters[i].transform.position.y,
                                          selectableCharacters[i].transform.position.z), dismissSelectionBTNsSpeed);
            }
        }
        else
        {
            // Move half to left.
            int firstElements = (selectableCharacters.Count - 1) / 2;
            // Odd count: with 5 slots, firstElements is 2, so slots 0–1 go left, slot 2 drops to y
            // −20, and 3–4 go right.
            for (int i = 0; i < firstElements; i++)
            {
                iTween.MoveTo(selectableCharacters[i].gameObject, 
                              new Vector3(selectableCharacters[i].transform.position.x - 30.0f,
                                          selectableCharacters[i].transform.position.y,
                                          selectableCharacters[i].transform.position.z), dismissSelectionBTNsSpeed);
            }

            // Move the one in the middle down.
            iTween.MoveTo(selectableCharacters[firstElements].gameObject, 
                              new Vector3(selectableCharacters[firstElements].transform.position.x,
                                          -20.0f, //A very arbitrary value.
                                          selectableCharacters[firstElements].transform.position.z),
                                          dismissSelectionBTNsSpeed);

            // Move half to right.
            for (int i = firstElements+1; i < selectableCharacters.Count; i++)
            {
                iTween.MoveTo(selectableCharacters[i].gameObject,
                              new Vector3(selectableCharacters[i].transform.position.x + 30.0f,
                                          selectableCharacters[i].transform.position.y,
                                          selectableCharacters[i].transform.position.z), dismissSelectionBTNsSpeed);
            }
        }

        yield return new WaitForSeconds(1.0f);

        // The panels are hidden only after the slide has had a second to run.
        DeactivateAllPanels();

        yield return new WaitForSeconds(0.5f);

        tk2dBaseSprite[] blockerBGToFade = new tk2dBaseSprite[1];
        // Only the blocker's sprite is faded; FadeOutObjects skips the null text array.
        blockerBGToFade[0] = bgBlocker.GetComponent<tk2dBaseSprite>();
        
        hudSFXControl_CarLoop.acp_audioClip.PlaySoundBGM(null);
        
        if(go_version != null)
        {
            go_version.SetActive(false);
        }
        
        // LoadGameScene runs by name once the blocker's alpha has reached 0.
        StartCoroutine(FadeOutObjects(blockerBGToFade, null, "LoadGameScene"));
    }

    /// <summary>
    /// Starts the held-back additive load. The scene activates only after AllowLevelLoad, a
    /// background wrap and both transition tweens have done their parts.
    /// </summary>
    public void LoadGameScene()
    {
        StartCoroutine("LoadGameSceneAsync");

        // With transitionByTime set, AllowLevelLoad follows automatically after
        // timeToWaitShowingCar seconds.
        if (transitionByTime)
        {
            StartCoroutine("ShowCarTimer");
        }
    }

    private IEnumerator LoadGameSceneAsync()
    {
        GlobalInfo.Instance().ChangeSceneClearMobileStick();

        operation = Application.LoadLevelAdditiveAsync(gameplaySceneName);
        // While allowSceneActivation is false, Unity keeps isDone false once loading reaches 90%
        // progress, so the loop below keeps polling until activation is allowed.
        operation.allowSceneActivation = false;

        while (!operation.isDone)
        {
            // In case "LoadLevel" is being called, it means the player is not riding the car.
            if (callLevelTransition) // When car fails.
            {
                // The request is passed on as callGameplayScenario, which RollBackground turns
                // into the camera and car tweens at the next tile wrap.
                callLevelTransition = false;
                callGameplayScenario = true;
            }
            else if (cameraFinishedMovement && carFinishedMovement)
            {
                // Activation is allowed only after both tweens have called back; breaking ends the
                // polling.
                operation.allowSceneActivation = true;
                break;
            }

            yield return null;
        }

        // Runs right after activation is allowed, leaving the car at the scene root.
        carObject.transform.parent = null;
    }

    /// <summary>
    /// Arms both halves of the ending: the engine-fail listener starts watching the car, and the
    /// flag lets the load loop request the transition tweens.
    /// </summary>
    public void AllowLevelLoad()
    {
        StartCoroutine("CarEngineFailListener");
        callLevelTransition = true;
    }

    private IEnumerator CarEngineFailListener()
    {
        // Polls every frame until the car's local x reaches carEndPosition − carDistanceToFail,
        // which is 13.95 with the defaults.
        while (carObject.transform.localPosition.x < carEndPosition - carDistanceToFail)
        {
            yield return null;
        }

        hudSFXControl_CarExplode.PlaySoundSFX(null);
        hudSFXControl_CarFail.PlaySoundSFX(null);

        // The engine loop is stopped and its volume zeroed right after the fail and explode clips
        // start.
        hudSFXControl_CarLoop.acp_audioClip.StopSource();
        hudSFXControl_CarLoop.acp_audioClip.f_volume = 0.0f;
    }

    /// <summary>
    /// Delay used when transitionByTime is set; see LoadGameScene.
    /// </summary>
    private IEnumerator ShowCarTimer()
    {
        yield return new WaitForSeconds(timeToWaitShowingCar);
        AllowLevelLoad();
    }

    /// <summary>
    /// The camera and car tweens start in the same frame and run in local space. Each completion
    /// sets its own flag, and LoadGameSceneAsync waits for both before activating the scene. The
    /// coroutine finishes in its first step.
    /// </summary>
    private IEnumerator PrepareLevelTransition()
    {
        // ------------ CAMERA ------------
        Hashtable cameraHash = new Hashtable();

        cameraHash.Add("islocal", true);
        cameraHash.Add("position", new Vector3(cameraEndPosition, cam2d.transform.localPosition.y, cam2d.transform.localPosition.z));
        cameraHash.Add("speed", cameraMoveSpeed);
        cameraHash.Add("easetype", iTween.EaseType.easeOutQuad);
        cameraHash.Add("oncompletetarget", this.gameObject);
        cameraHash.Add("oncomplete", "CameraMovementEnd");

        iTween.MoveTo(cam2d.gameObject, cameraHash);

        // ------------ CAR ------------
        Hashtable carHash = new Hashtable();

        carHash.Add("islocal", true);
        carHash.Add("position", new Vector3(carEndPosition, carObject.transform.localPosition.y, carObject.transform.localPosition.z));
        carHash.Add("speed", carMoveSpeed);
        carHash.Add("easetype", iTween.EaseType.easeOutQuad);
        carHash.Add("oncompletetarget", this.gameObject);
        carHash.Add("oncomplete", "CarMovementEnd");

        iTween.MoveTo(carObject.gameObject, carHash);

        yield break;
    }

    public void CameraMovementEnd()
    {
        cameraFinishedMovement = true;
    }

    public void CarMovementEnd()
    {
        // Together with cameraFinishedMovement, this lets the load loop activate the gameplay
        // scene.
        carFinishedMovement = true;

        // Stop the car's engine animation.
        if (carSpriteAnimator != null)
        {
            carSpriteAnimator.Stop();
        }
    }

    public void CallMainMenu()
    {
        // Play the BGM if not already playing.
        if (hudBGMControl_Main != null && hudBGMAudioSource != null)
        {
            // Start playing the music only if is not playing already.
            if (hudBGMAudioSource.clip == hudBGMControl_Main.acp_audioClip.audioC_audioClip
                && !hudBGMAudioSource.isPlaying ||
                hudBGMAudioSource.clip != hudBGMControl_Main.acp_audioClip.audioC_audioClip)
            {
                hudBGMControl_Main.acp_audioClip.PlaySoundBGM(hudBGMAudioSource);
            }
        }

        // Reopens input, which the title drive closes.
        canSendInputs = true;
        currentScreen = MainMenuSceneCurrentScreen.MainMenu;

        // The menu art goes transparent first so FadeInObjects can bring it up from 0.
        SetAlpha(mainMenuObjectsToFade, mainMenuTextsToFade, 0.0f);

        DeactivateAllPanels();

        mainMenuPanel.SetActive(true);
		
		// Reativar os itens da lista de botões!
		for(int i = 0; i < mainMenuBtns.Length; i++)
		{
			mainMenuBtns[i].SetActive(true);
		}
		
        // Hidden here, but InputControl turns the outline back on the next frame, because the
        // screen is now MainMenu, at the button for the kept currentSelectionIndex.
        mainMenuBtnOutline.SetActive(false);
        StartCoroutine(FadeInObjects(mainMenuObjectsToFade, mainMenuTextsToFade));

        // At this point the player may have become available for selection
        // at the character selection screen, so we update it before returning
        // at the menu.
        for (int i = 0; i < selectableCharacters.Count; i++)
        {
            // For each slot, the GlobalInfo entry whose index equals the slot's playerId decides
            // whether it can be picked and which of its two previews is shown.
            int j = 0;
            for (; j < GlobalInfo.Instance().GetSelectableCharactersList().Count; j++)
            {
                if (selectableCharacters[i].playerId == j)
                {
                    bool isSelectable = GlobalInfo.Instance().GetSelectableCharacter(j).b_enabled;
                    selectableCharacters[i].isSelectable = isSelectable;

                    // Use both to show enabled/disabled chara, just to
                    // avoid possible future bugs.
                    if (selectableCharacters[i].playerPreview != null)
                        selectableCharacters[i].playerPreview.gameObject.SetActive(isSelectable);
                    if (selectableCharacters[i].playerLockedPreview != null)
                        selectableCharacters[i].playerLockedPreview.gameObject.SetActive(!isSelectable);

                    // Breaking leaves j below the list count, which marks that a match was found.
                    break;
                }
            }

            // Identificação segura de personagens ainda não implementados!
            if (j == GlobalInfo.Instance().GetSelectableCharactersList().Count)
            {
                // A slot whose playerId has no entry, for example playerId 7 with six entries,
                // becomes unselectable, and its previews keep whatever state they had.
                selectableCharacters[i].isSelectable = false;
            }
        }
    }

    /// <summary>
    /// Uses the same music rule as CallMainMenu and reopens input. The panel art fades in from 0
    /// with no follow-up call.
    /// </summary>
    public void CallCharacterSelectionMenu()
    {
        // Play the BGM if not already playing.
        if (hudBGMControl_CharSelection != null && hudBGMAudioSource != null)
        {
            // Start playing the music only if is not playing already.
            if (hudBGMAudioSource.clip == hudBGMControl_CharSelection.acp_audioClip.audioC_audioClip
                && !hudBGMAudioSource.isPlaying ||
                hudBGMAudioSource.clip != hudBGMControl_CharSelection.acp_audioClip.audioC_audioClip)
            {
                hudBGMControl_CharSelection.acp_audioClip.PlaySoundBGM(hudBGMAudioSource);
            }
        }

        canSendInputs = true;
        currentScreen = MainMenuSceneCurrentScreen.CharacterSelection;

        // Starting from alpha 0 keeps the panel from flashing at full opacity before the fade
        // begins.
        SetAlpha(characterSelectionMenuObjectsToFade, characterSelectionMenuTextsToFade, 0.0f);

        DeactivateAllPanels();
        
        characterSelectionMenuPanel.SetActive(true);
        
        StartCoroutine(FadeInObjects(characterSelectionMenuObjectsToFade,
                                     characterSelectionMenuTextsToFade, string.Empty));
    }

	public void CallOptionsPanel()
    {
		// The options screen always opens on row 0.
		optionsCurrentId = 0;

        // Load volume
        GlobalInfo.Instance().SetBgmVolume(GlobalInfo.Instance().LoadBgmVolume());
        GlobalInfo.Instance().SetSfxVolume(GlobalInfo.Instance().LoadSfxVolume());
        GlobalInfo.Instance().SetTransp(GlobalInfo.Instance().LoadTransp());
        GlobalInfo.Instance().SetGameDifficulty(GlobalInfo.Instance().LoadDifficulty());

        // The values in GlobalInfo are reloaded from storage above, and the bar indices come from
        // their own saved ids, so the bars show what was last stored.
        currentMusicVolumeId = GlobalInfo.Instance().LoadBgmVolumeId();
        currentSfxVolumeId = GlobalInfo.Instance().LoadSfxVolumeId();
        currentTranspId = GlobalInfo.Instance().LoadTranspId();

        ConfigureOptionMusicBars();
        ConfigureOptionSfxBars();
        ConfigureOptionTranspBars();

        // The preview list always restarts at its first track; nothing plays until row 1 or 2 is
        // reached.
        currentBGMPreviewId =0;

        if (optionBGMPreviews.Count > 0 && currentBGMPreviewId >= 0 &&
            currentBGMPreviewId < optionBGMPreviews.Count)
        {
            txt_currentBGMName.text = optionBGMPreviews[currentBGMPreviewId].bgmName;
        }
        else
        {
            // Fallback label used when the preview list is empty.
            txt_currentBGMName.text = "BGM 1";
        }
        txt_currentDifficulty.text = GetDifficultyName(GlobalInfo.Instance().GetGameDifficulty());

        currentScreen = MainMenuSceneCurrentScreen.Options;

        // ConfigureOptionsOutline indexes optionElementOutline at row 0, so that array must not be
        // empty.
        ConfigureOptionsOutline();

        DeactivateAllPanels();

		optionsPanel.SetActive(true);
    }

	public void CallControlsPanel()
	{
		// controlsPanel_control is not among the six panels DeactivateAllPanels hides, so it stays
		// on after the call below.
		controlsPanel_control.SetActive(true);
		currentScreen = MainMenuSceneCurrentScreen.Controls;

		DeactivateAllPanels();

		controlsPanel.SetActive(true);
	}

    public void CallCreditsPanel()
    {
        // Every visit logs an analytics event and restarts the scroll from creditsStartPositionY.
        GoogleAnalyticsHelper.LogEvent("Menu_Creditos", "Entrou", 1);
        currentScreen = MainMenuSceneCurrentScreen.Credits;

        Vector3 position = creditsContent.transform.localPosition;
        position.y = creditsStartPositionY;
        creditsContent.transform.localPosition = position;

        DeactivateAllPanels();

        creditsPanel.SetActive(true);
    }

    public void CallQuitGame()
    {
        currentScreen = MainMenuSceneCurrentScreen.QuitConfirmation;
        // The highlight starts on the quit choice, id 0.
        quitConfirmationBtnId = 0;

        DeactivateAllPanels();

        quitConfirmationPanel.SetActive(true);
    }

    public void ConfirmQuitGame()
    {
        // Application.Quit has no effect inside the Unity editor.
        Application.Quit();
    }

    /// <summary>
    /// Unity's overloaded bool check skips panels that are unassigned or destroyed, and only active
    /// panels are switched off.
    /// </summary>
    public void DeactivateAllPanels()
    {
        if (mainMenuPanel && mainMenuPanel.activeSelf)
        {
            mainMenuPanel.SetActive(false);
        }

        if (characterSelectionMenuPanel && characterSelectionMenuPanel.activeSelf)
        {
            characterSelectionMenuPanel.SetActive(false);
        }

        if (optionsPanel && optionsPanel.activeSelf)
        {
            optionsPanel.SetActive(false);
        }

        if (controlsPanel && controlsPanel.activeSelf)
        {
            controlsPanel.SetActive(false);
        }

        if(creditsPanel && creditsPanel.activeSelf)
        {
            creditsPanel.SetActive(false);
        }

        if (quitConfirmationPanel && quitConfirmationPanel.activeSelf)
        {
            quitConfirmationPanel.SetActive(false);
        }
    }

    /// <summary>
    /// The exception is compared by reference; passing null hides every panel, like the overload
    /// without one.
    /// </summary>
    public void DeactivateAllPanels(GameObject exception)
    {
        if (mainMenuPanel && mainMenuPanel.activeSelf &&
            mainMenuPanel != exception)
        {
            mainMenuPanel.SetActive(false);
        }

        if (characterSelectionMenuPanel && characterSelectionMenuPanel.activeSelf &&
            characterSelectionMenuPanel != exception)
        {
            characterSelectionMenuPanel.SetActive(false);
        }

        if (optionsPanel && optionsPanel.activeSelf &&
            optionsPanel != exception)
        {
            optionsPanel.SetActive(false);
        }

        if (controlsPanel && controlsPanel.activeSelf &&
            controlsPanel != exception)
        {
            controlsPanel.SetActive(false);
        }

        if (creditsPanel && creditsPanel.activeSelf &&
            creditsPanel != exception)
        {
            creditsPanel.SetActive(false);
        }

        if (quitConfirmationPanel && quitConfirmationPanel.activeSelf &&
            quitConfirmationPanel != exception)
        {
            quitConfirmationPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Steps the index within 0 to bar count − 1 without wrapping, converts it to index / (bar
    /// count − 1), and both applies and saves the value and the index.
    /// </summary>
    private void ChangeMusicVolume(bool increase)
    {
        if (increase)
        {
            if (currentMusicVolumeId < musicVolumeBars.Length - 1)
            {
                currentMusicVolumeId += 1;
            }
        }
        else
        {
            if (currentMusicVolumeId > 0)
            {
                currentMusicVolumeId -= 1;
            }
        }

        currentMusicVolumeId = Mathf.Clamp(currentMusicVolumeId, 0, musicVolumeBars.Length - 1);
        // With 11 bars at index 7 this gives 7 / 10 = 0.7; the top bar gives 1.0 and index 0 gives
        // 0.
        float finalValue = (float)currentMusicVolumeId / (float)(musicVolumeBars.Length - 1);
        GlobalInfo.Instance().SetBgmVolume(finalValue);
        GlobalInfo.Instance().SaveBgmVolume(finalValue);
        GlobalInfo.Instance().SaveBgmVolumeId(currentMusicVolumeId);

        ConfigureOptionMusicBars();
    }

    /// <summary>
    /// Bars 0 to the current index are lit, so even the lowest setting leaves the first bar
    /// showing.
    /// </summary>
    private void ConfigureOptionMusicBars()
    {
        for (int i = 0; i < musicVolumeBars.Length; i++)
        {
            if (i <= currentMusicVolumeId)
            {
                musicVolumeBars[i].gameObject.SetActive(true);
            }
            else
            {
                musicVolumeBars[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same scheme as ChangeMusicVolume, applied to the effects volume and its bars.
    /// </summary>
    private void ChangeSFXVolume(bool increase)
    {
        if (increase)
        {
            if (currentSfxVolumeId < sfxVolumeBars.Length - 1)
            {
                currentSfxVolumeId += 1;
            }
        }
        else
        {
            if (currentSfxVolumeId > 0)
            {
                currentSfxVolumeId -= 1;
            }
        }

        currentSfxVolumeId = Mathf.Clamp(currentSfxVolumeId, 0, sfxVolumeBars.Length - 1);
        float finalValue = (float)currentSfxVolumeId / (float)(sfxVolumeBars.Length - 1);
        GlobalInfo.Instance().SetSfxVolume(finalValue);
        GlobalInfo.Instance().SaveSfxVolume(finalValue);
        GlobalInfo.Instance().SaveSfxVolumeId(currentSfxVolumeId);

        ConfigureOptionSfxBars();
    }

    private void ConfigureOptionSfxBars()
    {
        for (int i = 0; i < sfxVolumeBars.Length; i++)
        {
            if (i <= currentSfxVolumeId)
            {
                sfxVolumeBars[i].gameObject.SetActive(true);
            }
            else
            {
                sfxVolumeBars[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same scheme as ChangeMusicVolume, for transparency; it is reached only through the
    /// OnTouchTransp handlers.
    /// </summary>
    private void ChangeTransp(bool increase)
    {
        if (increase)
        {
            if (currentTranspId < transpBars.Length - 1)
            {
                currentTranspId += 1;
            }
        }
        else
        {
            if (currentTranspId > 0)
            {
                currentTranspId -= 1;
            }
        }

        currentTranspId = Mathf.Clamp(currentTranspId, 0, transpBars.Length - 1);
        float finalValue = (float)currentTranspId / (float)(transpBars.Length - 1);
        GlobalInfo.Instance().SetTransp(finalValue);
        GlobalInfo.Instance().SaveTransp(finalValue);
        GlobalInfo.Instance().SaveTranspId(currentTranspId);

        ConfigureOptionTranspBars();
    }

    private void ConfigureOptionTranspBars()
    {
        for (int i = 0; i < transpBars.Length; i++)
        {
            if (i <= currentTranspId)
            {
                transpBars[i].gameObject.SetActive(true);
            }
            else
            {
                transpBars[i].gameObject.SetActive(false);
            }
        }
    }

    // Applying and showing new bgm on screen.
    public void ChangeBGMPreview(bool increase)
    {
        if (hudSFXControl_Selection != null && hudSFXAudioSource != null)
        {
            hudSFXControl_Selection.PlaySoundSFX(hudSFXAudioSource);
        }

        if (optionBGMPreviews.Count <= 0 || optionBGMPreviews == null ||
            hudBGMAudioSource == null)
        {
            Debug.Log("No BGM or BGM Audio Source in references!");
        }
        else
        {
            // Unlike the volumes, the track index wraps: with three tracks, increasing from 2
            // gives 0 and decreasing from 0 gives 2.
            if (increase)
            {
                if (currentBGMPreviewId < optionBGMPreviews.Count - 1)
                {
                    currentBGMPreviewId += 1;
                }
                else
                {
                    currentBGMPreviewId = 0;
                }
            }
            else
            {
                if (currentBGMPreviewId > 0)
                {
                    currentBGMPreviewId -= 1;
                }
                else
                {
                    currentBGMPreviewId = optionBGMPreviews.Count - 1;
                }
            }

            // The chosen track plays at once on the BGM source and replaces the menu music.
            // CallMainMenu later restarts the menu track because the clip differs.
            optionBGMPreviews[currentBGMPreviewId].acp_audio.PlaySoundBGM(hudBGMAudioSource);

            txt_currentBGMName.text = optionBGMPreviews[currentBGMPreviewId].bgmName;
        }
    }

    // Applying and showing new difficulty on screen.
    public void ChangeGameDifficulty(bool increase)
    {
        if (hudSFXControl_Selection != null && hudSFXAudioSource != null)
        {
            hudSFXControl_Selection.PlaySoundSFX(hudSFXAudioSource);
        }

        // Treats the difficulty enum as numbered 0 to n − 1, with n taken from Enum.GetValues, and
        // wraps in both directions. With three values, increasing from 2 gives 0.
        int currentDifficulty = (int)GlobalInfo.Instance().GetGameDifficulty();
        if (increase)
        {
            if (currentDifficulty < System.Enum.GetValues(typeof(GlobalInfo.GameDifficulty)).Length - 1)
            {
                currentDifficulty += 1;
            }
            else
            {
                currentDifficulty = 0;
            }
        }
        else
        {
            if (currentDifficulty > 0)
            {
                currentDifficulty -= 1;
            }
            else
            {
                currentDifficulty = System.Enum.GetValues(typeof(GlobalInfo.GameDifficulty)).Length - 1;
            }
        }

        // The new value goes to GlobalInfo as an int, and the label is read back from GlobalInfo's
        // current difficulty.
        GlobalInfo.Instance().SetGameDifficulty(currentDifficulty);

        txt_currentDifficulty.text = GetDifficultyName(GlobalInfo.Instance().GetGameDifficulty());
    }

    /// <summary>
    /// Any value other than the three named ones falls back to "Normal".
    /// </summary>
    public string GetDifficultyName(GlobalInfo.GameDifficulty difficulty)
    {
        string difficultyName = "Normal";

        switch (difficulty)
        {
            case GlobalInfo.GameDifficulty.Izzy:
                difficultyName = "Izzy";
                break;
            case GlobalInfo.GameDifficulty.Normal:
                difficultyName = "Normal";
                break;
            case GlobalInfo.GameDifficulty.Elite:
                difficultyName = "Elite";
                break;
            default:
                difficultyName = "Normal";
                break;
        }

        return difficultyName;
    }

    /// <summary>
    /// Keeps each colour's RGB and replaces only its alpha. Neither array may be null here, unlike
    /// in the fade coroutines.
    /// </summary>
    public void SetAlpha(tk2dBaseSprite[] sprites, tk2dTextMesh[] texts, float alpha)
    {
        Color newColor = new Color();

        // First we fade in all the objects.
        foreach (tk2dBaseSprite sprite in sprites)
        {
            newColor = sprite.color;
            newColor.a = alpha;
            sprite.color = newColor;
        }

        // Then we fade in the texts.
        foreach (tk2dTextMesh text in texts)
        {
            newColor = text.color;
            newColor.a = alpha;
            text.color = newColor;
        }
    }

    /// <summary>
    /// Alpha rises from 0 by fadeInSpeed per second and is written to every sprite and text each
    /// frame; at 2.0 and 60 fps that is about 30 frames. onComplete names a method of this
    /// controller that is run through Invoke.
    /// </summary>
    private IEnumerator FadeInObjects(tk2dBaseSprite[] sprites, tk2dTextMesh[] texts = null, string onComplete = "")
    {
        Color newColor = new Color();

        float alpha = 0.0f;
        newColor.a = alpha;
        while (alpha < 1.0f)
        {
            // First we fade in all the objects.
            if (sprites != null)
            {
                foreach (tk2dBaseSprite sprite in sprites)
                {
                    newColor = sprite.color;
                    newColor.a = alpha;
                    sprite.color = newColor;
                }
            }

            if (texts != null)
            {
                // Then we fade in the texts.
                foreach (tk2dTextMesh text in texts)
                {
                    newColor = text.color;
                    newColor.a = alpha;
                    text.color = newColor;
                }
            }

            alpha += fadeInSpeed * Time.deltaTime;
            yield return null;
        }

        // This verification is necessary because sending "string.Empty" doesn't work.
        if (!string.IsNullOrEmpty(onComplete))
            Invoke(onComplete, 0.0f);
    }

    /// <summary>
    /// Mirror of FadeInObjects: alpha falls from 1 at fadeOutSpeed per second, and the named method
    /// runs once it drops to 0 or below.
    /// </summary>
    private IEnumerator FadeOutObjects(tk2dBaseSprite[] sprites, tk2dTextMesh[] texts = null, string onComplete = "")
    {
        Color newColor = new Color();

        float alpha = 1.0f;
        newColor.a = alpha;
        while (alpha > 0.0f)
        {
            // First we fade out all the objects.
            if (sprites != null)
            {
                foreach (tk2dBaseSprite sprite in sprites)
                {
                    newColor = sprite.color;
                    newColor.a = alpha;
                    sprite.color = newColor;
                }
            }

            if (texts != null)
            {
                // Then we fade out the texts.
                foreach (tk2dTextMesh text in texts)
                {
                    newColor = text.color;
                    newColor.a = alpha;
                    text.color = newColor;
                }
            }

            alpha -= fadeOutSpeed * Time.deltaTime;
            yield return null;
        }

        // This verification is necessary because sending "string.Empty" doesn't work.
        if (!string.IsNullOrEmpty(onComplete))
            Invoke(onComplete, 0.0f);
    }

    // The "button" here as a GameObject is prepared to be able
    // to hold either a button or any other gameobject
    // that has a "scale" property (transform), has a tk2dbutton as child
    // and need a "pressing" affect.
    // What it does here specifically is to scale the transform, to its child
    // be called, for it to be able to perform some action, like "ButtonClicked".
    // Send "null" for "methodToCall" in case you want to scale an
    // object without calling its button.
    public void ScaleButtonDown(GameObject button, string methodToCall = null, object methodParameter = null)
    {
        Hashtable hash = new Hashtable();
        hash.Add("scale", buttonDownScale);
        hash.Add("speed", buttonScaleSpeed);
        hash.Add("oncompletetarget", this.gameObject);
        hash.Add("oncomplete", "ScaleButtonNormal");

        // Builds the array that ScaleButtonNormal reads: button, then method name, then argument.
        // The tail is left off when it is not given, so the array's length tells ScaleButtonNormal
        // what follows.
        List<object> parameters = new List<object>();
        parameters.Add(button);

        //We need to do this situation, otherwise the AddParameters is going to add null values
        //that the method has no knowledge of
        if (!string.IsNullOrEmpty(methodToCall))
        {
            parameters.Add(methodToCall);
            if (methodParameter != null)
                parameters.Add(methodParameter);
        }

        object[] params_ = parameters.ToArray();
        // iTween hands this array to ScaleButtonNormal as its single argument.
        hash.Add("oncompleteparams", params_);
        iTween.ScaleTo(button, hash);
    }

    /// <summary>
    /// Grows the button back to scale one. If a method name came along, it becomes this tween's
    /// completion, so the screen action fires only after the button is full size. Confirming
    /// Options sends the button and "CallOptionsPanel", and CallOptionsPanel runs once the button
    /// is back at scale one.
    /// </summary>
    public void ScaleButtonNormal(object[] _params)
    {
        if (_params.Length <= 0)
        {
            Debug.Log("Invalid parameters to Scale Button Normal method");
            return;
        }
        // Element 0 must be the GameObject that ScaleButtonDown scaled.
        GameObject button = (GameObject)_params[0];

        Hashtable hash = new Hashtable();
        hash.Add("scale", Vector3.one);
        hash.Add("speed", buttonScaleSpeed);

        // A name that is missing or empty just restores the scale with no follow-up call.
        if (_params.Length > 1 && _params[1] != null)
        {
            string methodToCall = (string)_params[1];

            if (!string.IsNullOrEmpty(methodToCall))
            {
                hash.Add("oncompletetarget", this.gameObject);
                hash.Add("oncomplete", methodToCall);

                if (_params.Length > 2 && _params[2] != null)
                {
                    // The optional argument is passed to the called method as its single
                    // parameter.
                    hash.Add("oncompleteparams", _params[2]);
                }
            }
        }

        iTween.ScaleTo(button, hash);
    }

    //////////////////////////////
    // Event/Touch methods
    //////////////////////////////

    private void OnTouchStartBtn()
    {
        // Each main-menu touch handler sets the target index and raises didButtonTap;
        // InputControl's next pass treats the tap as a confirm for that index.
        currentSelectionIndex = mainMenuId_CharSelect;
        didButtonTap = true;
    }

    private void OnTouchOptionsBtn()
    {
        currentSelectionIndex = mainMenuId_Options;
        didButtonTap = true;
        Debug.Log("Options");
    }

    private void OnTouchInstructionsBtn()
    {
        currentSelectionIndex = mainMenuId_Controls;
        didButtonTap = true;
    }

    private void OnTouchCreditsBtn()
    {
        currentSelectionIndex = mainMenuId_Credits;
        didButtonTap = true;
    }

    private void OnTouchExitBtn()
    {
        currentSelectionIndex = mainMenuId_Exit;
        didButtonTap = true;
    }

    private void OnTouchConfirmExitBtn()
    {
        // 0 is quit and 1 is cancel, matching the confirmation switch in InputControl.
        quitConfirmationBtnId = 0;
        didButtonTap = true;
    }

    private void OnTouchCancelExitBtn()
    {
        quitConfirmationBtnId = 1;
        didButtonTap = true;
    }

    private void OnTouchCharacterJuras()
    {
        // The character touch handlers write the slot straight into indexPlayer1 and leave
        // lastIndexPlayer1 alone. CharacterSelectionCheckInput then sees a move to a new slot, or
        // readies the slot when it was already the held one.
        indexPlayer1 = 0;
        didButtonTap = true;
    }

    private void OnTouchCharacterIzzy()
    {
        indexPlayer1 = 1;
        didButtonTap = true;
    }

    private void OnTouchCharacterEvans()
    {
        indexPlayer1 = 2;
        didButtonTap = true;
    }

    private void OnTouchCharacterBruno()
    {
        indexPlayer1 = 3;
        didButtonTap = true;
    }

    private void OnTouchCharacterTetinha()
    {
        indexPlayer1 = 4;
        didButtonTap = true;
    }

    private void OnTouchCharacterMah()
    {
        indexPlayer1 = 5;
        didButtonTap = true;
    }

    private void OnTouchCharacterSp3()
    {
        indexPlayer1 = 6;
        didButtonTap = true;
    }

    private void OnTouchCharacterSp4()
    {
        indexPlayer1 = 7;
        didButtonTap = true;
    }

    private void OnTouchNextDifficulty()
    {
        // The option touch handlers apply their change at once; the flag they raise is cleared at
        // the end of the next InputControl pass.
        didButtonTap = true;
        ChangeGameDifficulty(true);
    }

    private void OnTouchPrevDifficulty()
    {
        didButtonTap = true;
        ChangeGameDifficulty(false);
    }

    private void OnTouchNextTrack()
    {
        didButtonTap = true;
        ChangeBGMPreview(true);
    }

    private void OnTouchPrevTrack()
    {
        didButtonTap = true;
        ChangeBGMPreview(false);
    }

    private void OnTouchSfxVolInc()
    {
        didButtonTap = true;
        ChangeSFXVolume(true);
    }

    private void OnTouchSfxVolDec()
    {
        didButtonTap = true;
        ChangeSFXVolume(false);
    }

    private void OnTouchBGMVolInc()
    {
        didButtonTap = true;
        ChangeMusicVolume(true);
    }

    private void OnTouchBGMVolDec()
    {
        didButtonTap = true;
        ChangeMusicVolume(false);
    }

    private void OnTouchTranspInc()
    {
        didButtonTap = true;
        ChangeTransp(true);
    }

    private void OnTouchTranspDec()
    {
        didButtonTap = true;
        ChangeTransp(false);
    }
}
