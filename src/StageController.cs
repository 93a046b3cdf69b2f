/*
 * Runs one stage: the stage timer, two PlayerStageInfo records, each driven by its own coroutine
 * state machine, the special-attack freeze, and the game-over sequence. Awake creates the two
 * records and Start gives them input keys, then starts BrokenDoor and DelayGame side by side.
 * After its delay, DelayGame places the characters already chosen, starts ProcessPlayer once per
 * player, hooks the special animator's events and shows the HUD. ProcessPlayer moves each player
 * through joining, character choice, play, continue and game over, pausing while GamePaused or
 * GetSpecialInAction is true. A special runs SetPlayerWhoMadeSpecial, then PlaySpecial, then
 * SpecialEnd, which is reached through the animation-complete event or at once when PlaySpecial
 * cannot play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageController : MonoBehaviour {

    #region Declarations

    /// <summary>
    /// Third argument to SpawnPlayer for respawns and late joins; the characters placed at stage
    /// start pass 0 instead.
    /// </summary>
    private const float f_airDisplacement = 0.8f;

    public InGameHudController hudController_inGameHud;
    public CameraController camControl_camera;
    public GameObject go_lowerLeftCameraReference;
    public GameObject go_upperRightCameraReference;
    public GameObject go_center;
    /// <summary>
    /// Initial value of the countdown; f_decrementTimePercentage scales how fast it drains, so 0.5
    /// makes 99.9 stage seconds last about twice as long.
    /// </summary>
    public float f_stageTime = 99.9f;
    [Range(0, 1)]
    public float f_decrementTimePercentage = 1;
    private PlayerStageInfo playerInfo_player1;
    private PlayerStageInfo playerInfo_player2;
    private float f_currentStageTime;
    public GameObject go_startSpawnPointPlayer1;
    public GameObject go_startSpawnPointPlayer2;
    public GameObject go_startSpawnPointPlayer3;
    public GameObject go_startSpawnPointPlayer4;
    public GameObject go_defaultSpawnPointPlayer1;
    public GameObject go_defaultSpawnPointPlayer2;
    public GameObject go_defaultSpawnPointPlayer3;
    public GameObject go_defaultSpawnPointPlayer4;
    /// <summary>
    /// Starting values for the game-over delay, the continue countdown and each player's continues
    /// and lives whenever a character is chosen.
    /// </summary>
    public float f_gameOverTimeBase = 5;
    public float f_continueTimeBase = 9.9f;
    public int i_continuesBase = 2;
    public int i_livesBase = 3;
    /// <summary>
    /// Rebuilt by ProcessPlayer while players are IN_GAME; destroyed entries are pruned every
    /// frame, because Unity objects compare equal to null once destroyed.
    /// </summary>
    private List<PlayerController> list_players = new List<PlayerController>();
    private List<Target> list_targets = new List<Target>();
    /// <summary>
    /// This class never adds to this list; it only prunes destroyed entries and reads it.
    /// GetCurrentEnemyList hands out this same list object.
    /// </summary>
    private List<Enemy> list_enemies = new List<Enemy>();
    private bool b_pause = false;
    /// <summary>
    /// Cleared by the first GameOverProcess that runs, so repeated GameOver calls from LateUpdate
    /// start the sequence only once.
    /// </summary>
    private bool b_authorizeGameOverCall = true;
    /// <summary>
    /// Starts true, so the stage clock stays still until BlockTime(false) is called.
    /// </summary>
    private bool b_blockTime = true;
    /// <summary>
    /// While true, every ProcessPlayer loop and the game-over countdown wait; set by
    /// SetPlayerWhoMadeSpecial and cleared by SpecialEnd.
    /// </summary>
    private bool b_specialInAction = false;
    private PlayerStageInfo playerInfo_currentSpecialPlayerInfo;
    /// <summary>
    /// Tinted fully transparent black during a special that asks for it, and reset to opaque white
    /// by SpecialEnd.
    /// </summary>
    public List<tk2dSprite> list_makeBlackObjectsInSpecial = new List<tk2dSprite>();
    public tk2dSpriteAnimator sprAnim_special;
    /// <summary>
    /// Holds players in the join, selection and continue states; IN_GAME ignores it.
    /// </summary>
    private bool b_blockPlayers = false;

    /// <summary>
    /// Seconds for the music to fade out at the start of a special and back in after it.
    /// </summary>
    public float f_specialSoundTransictionTime;

    public AudioClipPlusBehaviour audioClipPB_bgmSertao;
    public AudioClipPlusBehaviour audioClipPB_bgmPonte;
    public AudioClipPlusBehaviour audioClipPB_bgmNoite;
    public AudioClipPlusBehaviour audioClipPB_BossBgm;
    public AudioClipPlusBehaviour audioClipPb_CreditosBgm;
    /// <summary>
    /// When set, LateUpdate never starts the game-over sequence even if both players are out.
    /// </summary>
    public bool b_disableGameOverTest;
    /// <summary>
    /// Remember which of the three music tracks FadeOutSound silenced, so FadeInSound brings back
    /// the same one.
    /// </summary>
    private bool b_sertaoOut;
    private bool b_ponteOut;
    private bool b_noiteOut;

    /// <summary>
    /// Volume of the silenced track before the fade-out, and the level FadeInSound restores.
    /// </summary>
    private float f_originalSoundVolume;

    [Header("Gambeta Events")]
    public EscortEvent escortEvent_event;
    public float f_brokenDoorDelay;
    public float f_initialDelay;
    public bool b_ignoreStartEvent = false;
    /// <summary>
    /// Set in DelayGame; until then LateUpdate does not test for game over.
    /// </summary>
    private bool b_gameStarted = false;

    #endregion

    #region Monobehaviour Behaviour

    private static StageController s_instance = null;

    /// <summary>
    /// Returns the first StageController to run Awake, or null after that object is destroyed.
    /// </summary>
    public static StageController Instance()
    {
        return s_instance;
    }

    void OnDestroy()
    {
        s_instance = null;
    }


    void Awake () {
        if (s_instance == null)
        {
            s_instance = this;
        }
        // Created here rather than in Start so they exist before any other Start asks for them.
        playerInfo_player1 = new PlayerStageInfo(PlayerStageInfo.PLAYER_ID.PLAYER_1);
        playerInfo_player2 = new PlayerStageInfo(PlayerStageInfo.PLAYER_ID.PLAYER_2);
    }

    // Use this for initialization
    void Start () {
        // Input keys are assigned before DelayGame runs, because ProcessPlayer exits at once for a
        // player whose keys are null.
        f_currentStageTime = f_stageTime;

        playerInfo_player1.SetInputKeys(GlobalInfo.Instance().GetPlayer1InputKeys());
        playerInfo_player2.SetInputKeys(GlobalInfo.Instance().GetPlayer2InputKeys());

        // The HUD stays hidden until DelayGame finishes its wait.
        hudController_inGameHud.HideAllHUD();
        StartCoroutine(BrokenDoor());        
        StartCoroutine(DelayGame());
    }

    /// <summary>
    /// Copies the default spawn objects into the two records; selection screens spawn a new
    /// character at this point.
    /// </summary>
    public void UpdateSpawnPoints() {
        playerInfo_player1.SetDefaultSpawnPoint(go_defaultSpawnPointPlayer1);
        playerInfo_player2.SetDefaultSpawnPoint(go_defaultSpawnPointPlayer2);
    }
    
    /// <summary>
    /// Runs in parallel with DelayGame, so the two delays are independent of each other.
    /// </summary>
    private IEnumerator BrokenDoor() {
        yield return new WaitForSeconds(f_brokenDoorDelay);
        escortEvent_event.BrokenCar();
    }

    /// <summary>
    /// b_ignoreStartEvent skips the configured wait, but setup still happens one frame later.
    /// </summary>
    private IEnumerator DelayGame() {
        if (!b_ignoreStartEvent) {
            yield return new WaitForSeconds(f_initialDelay);
        } else {
            yield return null;
        }

        b_gameStarted = true;

        UpdateSpawnPoints();
        FillInitialCharacters();
        StartCoroutine(ProcessPlayer(playerInfo_player1));
        StartCoroutine(ProcessPlayer(playerInfo_player2));
        // Subscribed once here, so a special started before this point has no completion handler
        // to call SpecialEnd.
        sprAnim_special.AnimationCompleted += CompleteSpecialAnimDelegate;
        sprAnim_special.AnimationEventTriggered += AnimationTrigger;

        hudController_inGameHud.ShowAllHUD();
    }

    /// <summary>
    /// For each character that is enabled and already chosen, sets up the record of the player that
    /// owns it: continues and lives, a spawn at that player's start point, IN_GAME, and a full
    /// special bar. The character is then handed to the escort event. Characters owned by any other
    /// player id are skipped.
    /// </summary>
    public void FillInitialCharacters() {        
        foreach(SelectableCharacter item in GlobalInfo.Instance().GetSelectableCharactersList()) {
            if (item.GetSelectableCharacterEnabled() && item.GetCharacterSelected()) {
                switch (item.GetMasterPlayerId()) {
                    case PlayerStageInfo.PLAYER_ID.PLAYER_1:
                    {
                        var player1 = GetPlayer1StageInfo();
                        player1.SetSelectedPlayer(item.GetPlayerController());
                        player1.SetContinues(i_continuesBase);
                        player1.SetLives(i_livesBase);
                        float x;
                        float y;
                        // With no start point assigned, the player spawns at the world origin.
                        if (go_startSpawnPointPlayer1 != null) {
                            x = go_startSpawnPointPlayer1.transform.position.x;
                            y = go_startSpawnPointPlayer1.transform.position.y;
                        } else {
                            x = 0;
                            y = 0;
                        }
                        // Passes 0 instead of f_airDisplacement for the opening spawn.
                        player1.SpawnPlayer(x, y, 0);
                        player1.SetPlayerInfoState(PlayerStageInfo.CURRENT_STATE.IN_GAME);
                        player1.SetSpecial(player1.GetCurrentPlayer().info_special.f_power);
                        escortEvent_event.SetMovePlayer1(player1.GetCurrentPlayer());
                        break;
                    }
                    case PlayerStageInfo.PLAYER_ID.PLAYER_2:
                    {
                        var player2 = GetPlayer2StageInfo();
                        player2.SetSelectedPlayer(item.GetPlayerController());
                        player2.SetContinues(i_continuesBase);
                        player2.SetLives(i_livesBase);
                        float x;
                        float y;
                        if (go_startSpawnPointPlayer2 != null) {
                            x = go_startSpawnPointPlayer2.transform.position.x;
                            y = go_startSpawnPointPlayer2.transform.position.y;
                        } else {
                            x = 0;
                            y = 0;
                        }
                        player2.SpawnPlayer(x, y, 0);
                        player2.SetPlayerInfoState(PlayerStageInfo.CURRENT_STATE.IN_GAME);
                        player2.SetSpecial(player2.GetCurrentPlayer().info_special.f_power);
                        escortEvent_event.SetMovePlayer2(player2.GetCurrentPlayer());
                        break;
                    }
                }
            }
        }

        // Starts even when no character matched either player.
        escortEvent_event.StartEvent();
    }

    /// <summary>
    /// Pausing returns early, which freezes the clock, the game-over test, list pruning and the
    /// refresh of input keys.
    /// </summary>
    void LateUpdate() {
        // An unassigned track falls back to the HUD's copy, so FadeOutSound can still find it.
        if(audioClipPB_bgmSertao == null) {
            audioClipPB_bgmSertao = hudController_inGameHud.acpb_mainMenuSertao;
        }
        if (Instance() != null && Instance().GamePaused()) {
            return;
        }

        list_players.RemoveAll(player => player == null);
        list_targets.RemoveAll(target => target == null);

        // Re-read every frame, so the records follow whatever input objects GlobalInfo returns
        // now.
        playerInfo_player1.SetInputKeys(GlobalInfo.Instance().GetPlayer1InputKeys());
        playerInfo_player2.SetInputKeys(GlobalInfo.Instance().GetPlayer2InputKeys());

        if (!b_blockTime) {
            DecrementTime(GlobalUtils.GetFrameTime() * f_decrementTimePercentage);
        }

        // Once the clock reaches zero it is clamped there, and both players are dropped on every
        // frame it stays at zero.
        if (GetStageTime() <= 0) {
            SetTime(0);
            DropAllPlayers();
        }

        // Called every frame while both players are out; GameOverProcess ignores all calls after
        // the first.
        if (playerInfo_player1.GetGameOver() && playerInfo_player2.GetGameOver() && !b_disableGameOverTest && b_gameStarted) {
            GameOver(f_gameOverTimeBase);
        }
    }
    #endregion

    #region Peron Process
    /// <summary>
    /// One coroutine for each player, started once. Each outer pass runs the case for the current
    /// state. The case's inner loop keeps going frame by frame until it sets a new state and
    /// breaks, and the next pass then picks up that new state. GAME_OVER has no case, so a player
    /// in it just idles one frame per pass.
    /// </summary>
    private IEnumerator ProcessPlayer(PlayerStageInfo player) {
        // A missing record or missing input keys ends this player's loop for good.
        if (player == null) {
            yield break;
        }
        if (player.GetInputKeys() == null) {
            yield break;
        }
        // Destroyed players, targets and enemies are pruned on every pass too, not only in
        // LateUpdate, so the lists stay clean while the game is paused.
        while (true) {
            list_players.RemoveAll(x => x == null);
            list_targets.RemoveAll(x => x == null);
            list_enemies.RemoveAll(x => x == null);
            switch (player.GetPlayerInfoState()) {
                // Waits for Start. Pressing it clears whatever GlobalInfo holds as this player's
                // choice, then opens character selection.
                case PlayerStageInfo.CURRENT_STATE.OUT_GAME:
                {
                    while (true) {
                        if (Instance() != null) {
                            while (Instance().GamePaused() || Instance().GetSpecialInAction() || b_blockPlayers) {
                                yield return null;
                            }
                        }

                        if (player.GetInputKeys().StartDown) {
                            GlobalInfo.Instance().ResetSelectableCharacter(player.GetPlayerId());
                            player.SetPlayerInfoState(PlayerStageInfo.CURRENT_STATE.SELECT_CHARACTER_START);
                            break;
                        }

                        yield return null;
                    }
                    break;
                }
                // Browsing starts from the record's stored index. Right and Left move the cursor
                // and wrap around the list, skipping disabled characters. For example, with 6
                // entries, index 5 and Right, the cursor goes to 0, or further if 0 is disabled.
                case PlayerStageInfo.CURRENT_STATE.SELECT_CHARACTER_START:
                {
                    int tempIndex = player.GetSelectedIndex();
                    GlobalInfo.Instance().ResetSelectableCharacter(player.GetPlayerId());
                    while (true) {
                        if (Instance() != null) {
                            while (Instance().GamePaused() || Instance().GetSpecialInAction() || b_blockPlayers) {
                                yield return null;
                            }
                        }

                        // This search yields a frame after each step, while the leftward search
                        // below runs all its steps within one frame.
                        if (player.GetInputKeys().RightDown) {
                            do {
                                tempIndex++;
                                if (tempIndex >= GlobalInfo.Instance().GetTotalSelectableCharacters()) {
                                    tempIndex = 0;
                                }

                                yield return null;
                            } while (!GlobalInfo.Instance().GetSelectableCharacter(tempIndex).GetSelectableCharacterEnabled());
                            player.SetSelectedPlayerIndex(tempIndex);
                        } else if (player.GetInputKeys().LeftDown) {
                            do {
                                tempIndex--;
                                if (tempIndex < 0) {
                                    tempIndex = GlobalInfo.Instance().GetTotalSelectableCharacters() - 1;
                                }
                            } while (!GlobalInfo.Instance().GetSelectableCharacter(tempIndex).GetSelectableCharacterEnabled());
                            player.SetSelectedPlayerIndex(tempIndex);
                        }

                        // Start or Punch confirms the choice, but only a character that is enabled
                        // and not taken by another player is claimed. For any other existing entry
                        // the loop still breaks without a state change, so this case is entered
                        // again, restarting from the stored index.
                        if (player.GetInputKeys().StartDown || player.GetInputKeys().PunchDown) {
                            if (GlobalInfo.Instance().GetSelectableCharacter(tempIndex) != null) {
                                if (GlobalInfo.Instance().GetSelectableCharacter(tempIndex).GetSelectableCharacterEnabled() && !GlobalInfo.Instance().GetSelectableCharacter(tempIndex).GetCharacterSelected()) {
                                    GlobalInfo.Instance().GetSelectableCharacter(tempIndex).SetPlayerSelected(player.GetPlayerId());
                                    player.SetSelectedPlayer(GlobalInfo.Instance().GetSelectableCharacter(tempIndex).GetPlayerController());
                                    // A new join resets continues, lives and the special bar.
                                    player.SetContinues(i_continuesBase);
                                    player.SetLives(i_livesBase);
                                    float x = player.GetDefaultSpawnPoint().x;
                                    float y = player.GetDefaultSpawnPoint().y;
                                    player.SpawnPlayer(x, y, f_airDisplacement);
                                    player.SetPlayerInfoState(PlayerStageInfo.CURRENT_STATE.IN_GAME);
                                    player.SetSpecial(player.GetCurrentPlayer().info_special.f_power);
                                }
                                break;
                            }
                        }

                        yield return null;
                    }
                    break;
                }
                // Pause and specials stop this loop, but b_blockPlayers does not.
                case PlayerStageInfo.CURRENT_STATE.IN_GAME:
                {
                    while (true) {
                        if (Instance() != null) {
                            while (Instance().GamePaused() || Instance().GetSpecialInAction()) {
                                yield return null;
                            }
                        }

                        // While the character exists, its ground position becomes the respawn
                        // point, so a lost life respawns it where it last stood; it is also added
                        // to the shared player and target lists once.
                        if (player.GetCurrentPlayer() != null) {
                            player.SetSpawnPoint(player.GetCurrentPlayer().GetGroundReference());
                            if (!list_players.Contains(player.GetCurrentPlayer())) {
                                list_players.Add(player.GetCurrentPlayer());
                            }
                            if (player.GetCurrentPlayerSelfTarget() != null && !list_targets.Contains(player.GetCurrentPlayerSelfTarget())) {
                                list_targets.Add(player.GetCurrentPlayerSelfTarget());
                            }
                        } else {
                            // A null current player counts as a lost life. A positive life count
                            // then respawns the character at the last recorded point. Otherwise
                            // the player goes to CONTINUE when continues remain, or else to
                            // GAME_OVER.
                            player.MinumLive(1);
                            if (player.GetLives() > 0) {
                                float x = player.GetSpawnPoint().x;
                                float y = player.GetSpawnPoint().y;
                                player.SpawnPlayer(x, y, f_airDisplacement);
                            } else {
                                if (player.GetContinues() > 0) {
                                    player.SetPlayerInfoState(PlayerStageInfo.CURRENT_STATE.CONTINUE);
                                    break;
                                }
                                player.SetPlayerInfoState(PlayerStageInfo.CURRENT_STATE.GAME_OVER);
                                break;
                            }
                        }

                        yield return null;
                    }
                    break;
                }
                // Starts the continue countdown from f_continueTimeBase and releases this player's
                // claimed character so it can be chosen again.
                case PlayerStageInfo.CURRENT_STATE.CONTINUE:
                {
                    player.SetContinueTime(f_continueTimeBase);
                    GlobalInfo.Instance().ResetSelectableCharacter(player.GetPlayerId());
                    while (true) {
                        if (Instance() != null) {
                            while (Instance().GamePaused() || Instance().GetSpecialInAction() || b_blockPlayers) {
                                yield return null;
                            }
                        }

                        // Punch before the countdown runs out spends one continue and goes to
                        // character selection. Letting the time run out, or having no continues
                        // left, ends in GAME_OVER.
                        if (player.GetContinues() > 0) {
                            if (player.GetContinueTime() > 0) {
                                player.SetContinueTime(player.GetContinueTime() - GlobalUtils.GetFrameTime());

                                if (player.GetInputKeys().PunchDown) {
                                    player.MinumContinue(1);
                                    player.SetPlayerInfoState(PlayerStageInfo.CURRENT_STATE.SELECT_CHARACTER_CONTINUE);
                                    break;
                                }
                            } else {
                                player.SetPlayerInfoState(PlayerStageInfo.CURRENT_STATE.GAME_OVER);
                                break;
                            }
                        } else {
                            player.SetPlayerInfoState(PlayerStageInfo.CURRENT_STATE.GAME_OVER);
                            break;
                        }
                        
                        yield return null;
                    }
                    break;
                }
                // Same browsing and claiming as at the first join, but the remaining continues and
                // the special bar are kept; only lives are reset.
                case PlayerStageInfo.CURRENT_STATE.SELECT_CHARACTER_CONTINUE:
                {
                    int tempIndex = player.GetSelectedIndex();
                    GlobalInfo.Instance().ResetSelectableCharacter(player.GetPlayerId());
                    while (true) {
                        if (Instance() != null) {
                            while (Instance().GamePaused() || Instance().GetSpecialInAction() || b_blockPlayers) {
                                yield return null;
                            }
                        }

                        if (player.GetInputKeys().RightDown) {
                            do {
                                tempIndex++;
                                if (tempIndex >= GlobalInfo.Instance().GetTotalSelectableCharacters()) {
                                    tempIndex = 0;
                                }

                                yield return null;
                            } while (!GlobalInfo.Instance().GetSelectableCharacter(tempIndex).GetSelectableCharacterEnabled());
                            player.SetSelectedPlayerIndex(tempIndex);
                        } else if (player.GetInputKeys().LeftDown) {
                            do {
                                tempIndex--;
                                if (tempIndex < 0) {
                                    tempIndex = GlobalInfo.Instance().GetTotalSelectableCharacters() - 1;
                                }
                            } while(!GlobalInfo.Instance().GetSelectableCharacter(tempIndex).GetSelectableCharacterEnabled());
                            player.SetSelectedPlayerIndex(tempIndex);
                        }

                        if (player.GetInputKeys().StartDown || player.GetInputKeys().PunchDown) {
                            if (GlobalInfo.Instance().GetSelectableCharacter(tempIndex) != null) {
                                if (GlobalInfo.Instance().GetSelectableCharacter(tempIndex).GetSelectableCharacterEnabled() && !GlobalInfo.Instance().GetSelectableCharacter(tempIndex).GetCharacterSelected()) {
                                    GlobalInfo.Instance().GetSelectableCharacter(tempIndex).SetPlayerSelected(player.GetPlayerId());
                                    player.SetSelectedPlayer(GlobalInfo.Instance().GetSelectableCharacter(tempIndex).GetPlayerController());
                                    player.SetLives(i_livesBase);
                                    float x = player.GetDefaultSpawnPoint().x;
                                    float y = player.GetDefaultSpawnPoint().y;
                                    player.SpawnPlayer(x, y, f_airDisplacement);
                                    player.SetPlayerInfoState(PlayerStageInfo.CURRENT_STATE.IN_GAME);
                                }
                                break;
                            }
                        }

                        yield return null;
                    }
                    break;
                }
            }


            // Yields between states, so each state change takes effect on the next frame.
            yield return null;
        }
    }
    #endregion

    #region Player Functions

    public PlayerStageInfo GetPlayer1StageInfo() {
        return playerInfo_player1;
    }

    public PlayerStageInfo GetPlayer2StageInfo() {
        return playerInfo_player2;
    }

    /// <summary>
    /// These return the live lists, not copies; SetPlayerWhoMadeSpecial, SpecialEnd and
    /// HitAllEnemies walk them directly.
    /// </summary>
    public List<PlayerController> GetCurrentPlayerList() {
        return list_players;
    }

    public List<Target> GetCurrentTargetList() {
        return list_targets;
    }

    public List<Enemy> GetCurrentEnemyList() {
        return list_enemies;
    }
    #endregion

    #region GameOver Functions

    /// <summary>
    /// Takes the delay in seconds that must pass before the HUD's game-over call.
    /// </summary>
    public void GameOver(float time) {
        StartCoroutine(GameOverProcess(time));
    }

    private IEnumerator GameOverProcess(float time) {
        // Only the first call goes on; later calls end at once, and GetGameOverInAction reports
        // true from then on.
        if (!b_authorizeGameOverCall) {
            yield break;
        }

        b_authorizeGameOverCall = false;

        float currentTime = time;

        // Forcing both records to GAME_OVER leaves their ProcessPlayer loops idle.
        playerInfo_player1.SetPlayerInfoState(PlayerStageInfo.CURRENT_STATE.GAME_OVER);
        playerInfo_player2.SetPlayerInfoState(PlayerStageInfo.CURRENT_STATE.GAME_OVER);

        // The delay drains only on frames that are neither paused nor inside a special.
        while (currentTime > 0) {
            while (Instance().GamePaused() || Instance().GetSpecialInAction()) {
                yield return null;
            }
            currentTime -= GlobalUtils.GetFrameTime();
            yield return null;
        }
        hudController_inGameHud.CallGameOver();
    }

    public bool GetGameOverInAction() {
        return !b_authorizeGameOverCall;
    }
    #endregion

    #region Time Functions

    public float GetStageTime() {
        return f_currentStageTime;
    }

    /// <summary>
    /// These change the countdown directly without clamping; LateUpdate only clamps it back to 0
    /// once it has gone below zero.
    /// </summary>
    public void DecrementTime(float time) {
        f_currentStageTime -= time;
    }

    public void AddTime(float time) {
        f_currentStageTime += time;
    }

    public void SetTime(float time) {
        f_currentStageTime = time;
    }

    public bool GamePaused() {
        return b_pause;
    }

    /// <summary>
    /// Hides player 1's on-screen joystick while paused, and disables the jump dialog button.
    /// </summary>
    public void PauseGame() {
        GlobalInfo.Instance().GetPlayer1InputKeys().joystick_mobile.HideJoystick(true);
        GlobalInfo.Instance().GetPlayer1InputKeys().joystick_mobile.EnableJumpDialogButton(false);
        b_pause = true;
    }

    /// <summary>
    /// Shows the joystick again; the jump dialog button stays disabled here as well.
    /// </summary>
    public void ReturnGame() {
        GlobalInfo.Instance().GetPlayer1InputKeys().joystick_mobile.HideJoystick(false);
        GlobalInfo.Instance().GetPlayer1InputKeys().joystick_mobile.EnableJumpDialogButton(false);
        b_pause = false;
    }
    #endregion

    #region Specials Functions

    public bool GetSpecialInAction() {
        return b_specialInAction;
    }

    /// <summary>
    /// Brings back the track FadeOutSound silenced, going from 0 up to f_originalSoundVolume. It
    /// does nothing when no track was silenced.
    /// </summary>
    private IEnumerator FadeInSound() {
        AudioClipPlusBehaviour clip = null;
        if (b_sertaoOut) {
            clip = audioClipPB_bgmSertao;
        } else if (b_ponteOut) {
            clip = audioClipPB_bgmPonte;
        } else if (b_noiteOut) {
            clip = audioClipPB_bgmNoite;
        }

        if (clip == null) {
            yield break;
        }

        float currentTime = 0;

        while (true) {
            // Volume grows in a straight line with the time passed; with an original volume of 0.8
            // and a 2-second transition, it is 0.4 after 1 second.
            float currentVolume = f_originalSoundVolume * currentTime / f_specialSoundTransictionTime;
            clip.acp_audioClip.f_volume = currentVolume;

            // The final frame sets the exact original volume, so the level never overshoots; a
            // zero transition time reaches this on the first frame.
            if (currentTime >= f_specialSoundTransictionTime) {
                clip.acp_audioClip.f_volume = f_originalSoundVolume;
                break;
            }

            currentTime += GlobalUtils.GetFrameTime();
            yield return null;
        }
    }

    /// <summary>
    /// Finds the one track that is playing, fades it down to silence and records which one it was.
    /// </summary>
    private IEnumerator FadeOutSound() {
        // Cleared first, so a special with no audible track leaves FadeInSound nothing to restore.
        b_sertaoOut = false;
        b_ponteOut = false;
        b_noiteOut = false;
        f_originalSoundVolume = 0;

        AudioClipPlusBehaviour clip = null;
        // Priority order is Sertao, then Ponte, then Noite: the first one with a volume above zero
        // is chosen and the others are skipped.
        if (audioClipPB_bgmSertao != null && audioClipPB_bgmSertao.acp_audioClip.f_volume > 0) {
            b_sertaoOut = true;
            clip = audioClipPB_bgmSertao;
        }
        if (audioClipPB_bgmPonte != null && !b_sertaoOut && audioClipPB_bgmPonte.acp_audioClip.f_volume > 0) {
            b_ponteOut = true;
            clip = audioClipPB_bgmPonte;
        }
        if (audioClipPB_bgmNoite != null && !b_sertaoOut && !b_ponteOut && audioClipPB_bgmNoite.acp_audioClip.f_volume > 0) {
            b_noiteOut = true;
            clip = audioClipPB_bgmNoite;
        }

        if (clip == null) {
            yield break;
        }
        
        f_originalSoundVolume = clip.acp_audioClip.f_volume;

        float currentTime = f_specialSoundTransictionTime;

        while (true) {
            // Goes in a straight line from the original volume down to 0 over
            // f_specialSoundTransictionTime, then is set to exactly 0.
            float currentVolume = f_originalSoundVolume * currentTime / f_specialSoundTransictionTime;
            clip.acp_audioClip.f_volume = currentVolume;

            if (currentTime <= 0) {
                clip.acp_audioClip.f_volume = 0;
                break;
            }

            currentTime -= GlobalUtils.GetFrameTime();
            yield return null;
        }
    }

    /// <summary>
    /// Starts a special: stores who made it and sets the flag that pauses every ProcessPlayer loop.
    /// It freezes the logic, animation and input of every listed enemy and player, forcing them
    /// visible, then hides the HUD, blocks pausing and fades the music out. PlaySpecial is expected
    /// next.
    /// </summary>
    public void SetPlayerWhoMadeSpecial(PlayerStageInfo makeSpecial) {
        playerInfo_currentSpecialPlayerInfo = makeSpecial;
        b_specialInAction = true;
        hudController_inGameHud.HideAllHUD();
        foreach (Enemy enemy in GetCurrentEnemyList()) {
            enemy.GetPlayerController().SetStopProcess(true);
            enemy.GetPlayerController().SetStopAnimation(true);
            enemy.GetPlayerController().DisableInputs(true);
            enemy.GetPlayerController().playerAnim_animation.ForceVisible();
        }
        foreach (PlayerController player in GetCurrentPlayerList()) {
            player.SetStopProcess(true);
            player.SetStopAnimation(true);
            player.DisableInputs(true);
            player.playerAnim_animation.ForceVisible();
        }

        hudController_inGameHud.BlockPauseGame();

        StartCoroutine(FadeOutSound());
    }

    /// <summary>
    /// Plays the special animation named by the stored player's last attack. When there is no
    /// stored player or attack, the attack is not SPECIAL, or the animation is not allowed, it
    /// calls SpecialEnd at once so the stage does not stay frozen.
    /// </summary>
    public void PlaySpecial(bool applyBlackEffect) {
        if (playerInfo_currentSpecialPlayerInfo != null) {
            AttackInfo preparatedAttack = playerInfo_currentSpecialPlayerInfo.GetCurrentPlayer().GetLastAttackInfo();

            if (preparatedAttack != null) {
                if (preparatedAttack.enum_attackType == AttackInfo.ATTACK_TYPE.SPECIAL) {
                    if (PlayerAnimation.AuthorizePlayAnimation(sprAnim_special, preparatedAttack.str_attackAnimationName, false)) {
                        sprAnim_special.Play(preparatedAttack.str_attackAnimationName);
                    } else {
                        SpecialEnd();
                        return;
                    }
                    
                } else {
                    SpecialEnd();
                    return;
                }
            } else {
                SpecialEnd();
                return;
            }
            
        } else {
            SpecialEnd();
            return;
        }

        // The black effect is applied only after the animation has started.
        if (applyBlackEffect) {
            foreach (tk2dSprite sprite in list_makeBlackObjectsInSpecial) {
                sprite.color = new Color(0, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Undoes SetPlayerWhoMadeSpecial. The special's damage lands only after the characters are
    /// unfrozen, and only when the last attack is still SPECIAL. EndSpecialAttack runs in any case
    /// where a current player exists.
    /// </summary>
    public void SpecialEnd() {
        foreach (tk2dSprite sprite in list_makeBlackObjectsInSpecial) {
            sprite.color = new Color(1, 1, 1, 1);
        }
        hudController_inGameHud.ShowAllHUD();
        foreach (Enemy enemy in GetCurrentEnemyList()) {
            enemy.GetPlayerController().SetStopProcess(false);
            enemy.GetPlayerController().SetStopAnimation(false);
            enemy.GetPlayerController().DisableInputs(false);
        }
        foreach (PlayerController player in GetCurrentPlayerList()) {
            player.SetStopProcess(false);
            player.SetStopAnimation(false);
            player.DisableInputs(false);
        }

        if (playerInfo_currentSpecialPlayerInfo != null) {
            if (playerInfo_currentSpecialPlayerInfo.GetCurrentPlayer() != null) {
                if (playerInfo_currentSpecialPlayerInfo.GetCurrentPlayer().GetLastAttackInfo() != null && playerInfo_currentSpecialPlayerInfo.GetCurrentPlayer().GetLastAttackInfo().enum_attackType == AttackInfo.ATTACK_TYPE.SPECIAL) {
                    HitAllEnemies(playerInfo_currentSpecialPlayerInfo.GetCurrentPlayer(), playerInfo_currentSpecialPlayerInfo.GetCurrentPlayer().GetLastAttackInfo());
                }
                playerInfo_currentSpecialPlayerInfo.GetCurrentPlayer().EndSpecialAttack();
            }
        }
        b_specialInAction = false;
        playerInfo_currentSpecialPlayerInfo = null;
        // Swaps in the "Void" clip; CompleteSpecialAnimDelegate ignores that clip, so finishing it
        // does not call SpecialEnd again.
        sprAnim_special.Play("Void");
        hudController_inGameHud.AuthorizePauseGame();

        StartCoroutine(FadeInSound());
    }

    /// <summary>
    /// Ends the special when any clip other than "Void" finishes playing.
    /// </summary>
    private void CompleteSpecialAnimDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
        if (clip.name != "Void") {
            SpecialEnd();
        }
    }

    /// <summary>
    /// On a frame tagged "SpecialEffect", each enemy's animation is released and made to play the
    /// attack's visual effect, while its logic stays frozen until SpecialEnd; this depends on a
    /// stored special player.
    /// </summary>
    void AnimationTrigger(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNum) {
        tk2dSpriteAnimationFrame frame = clip.GetFrame(frameNum);
        if (frame.eventInfo == "SpecialEffect") {
            foreach (Enemy enemy in GetCurrentEnemyList()) {
                enemy.GetPlayerController().SetStopAnimation(false);
                enemy.GetPlayerController().playerAnim_animation.ForceAnimation(playerInfo_currentSpecialPlayerInfo.GetCurrentPlayer().GetLastAttackInfo().str_attackVisualEffect);
            }
        }
    }
    #endregion

    #region Extra Features
    public void DropAllPlayers() {
        playerInfo_player1.DropPlayer();
        playerInfo_player2.DropPlayer();
    }

    /// <summary>
    /// Holds players in joining, selection and continue until released; players already in game
    /// keep moving.
    /// </summary>
    public void BlockPlayerStart(bool block) {
        b_blockPlayers = block;
    }

    public void BlockTime(bool block) {
        b_blockTime = block;
    }
    #endregion

    #region Others

    /// <summary>
    /// Hits every listed enemy with the given attack, sent from the attacker's ground position.
    /// </summary>
    public void HitAllEnemies(PlayerController controller, AttackInfo attack) {
        foreach (Enemy enemy in GetCurrentEnemyList()) {
            enemy.GetPlayerController().ReceiveHit(attack, controller.GetGroundReference(), controller, true);
        }
    }

    /// <summary>
    /// Only players currently IN_GAME get the extra 0.5 of special power.
    /// </summary>
    public void WaveEndAddPower() {
        if (playerInfo_player1.GetPlayerInfoState() == PlayerStageInfo.CURRENT_STATE.IN_GAME) {
            playerInfo_player1.IncrentSpecial(0.5f);
        }

        if (playerInfo_player2.GetPlayerInfoState() == PlayerStageInfo.CURRENT_STATE.IN_GAME) {
            playerInfo_player2.IncrentSpecial(0.5f);
        }
    }
    #endregion

}
