/*
 * Keeps one player's record for a stage: id, state, input keys, continues, lives, points, special
 * meter, spawn points and the character now being controlled. SpawnPlayer clones the selected
 * character, makes the clone the current player, and gives it these input keys and a reference
 * back to this record. Life, name, enemy, self target and the special clamp all read through that
 * current player, and fall back to defaults before a player has spawned. So SetSelectedPlayer and
 * SetInputKeys need to run before SpawnPlayer. Subtraction on the counters floors at zero, but
 * adding or setting does not clamp.
 */
using UnityEngine;

[System.Serializable]
public class PlayerStageInfo {

	// Control keys
	private UserInputKeys inputKeys_keys;

	// Curret state

	public enum CURRENT_STATE {

		/// <summary>
		/// OUT_GAME is the starting state, and GetGameOver treats it the same as GAME_OVER.
		/// </summary>
		OUT_GAME = 0,
		IN_GAME = 1,
		CONTINUE = 2, // Can Respawn
		GAME_OVER = 3, // Can't Respawn
		SELECT_CHARACTER_START = 4,
		SELECT_CHARACTER_CONTINUE = 5,
	}

	private CURRENT_STATE enum_state = CURRENT_STATE.OUT_GAME;


	// Player ID

	public enum PLAYER_ID {
	
		NONE = 0,
		PLAYER_1 = 1,
		PLAYER_2 = 2,
		PLAYER_3 = 3,
		PLAYER_4 = 4,
	}
	private PLAYER_ID enum_playerId = PLAYER_ID.NONE;


	/// <summary>
	/// Only the id is set here, so every counter starts at zero and the state starts at OUT_GAME.
	/// </summary>
	public PlayerStageInfo(PLAYER_ID id) {

		enum_playerId = id;
	}


	private int i_continues = 0;
	public void AddContinue(int continues) {
	
		i_continues += continues;
	}

	/// <summary>
	/// Taking away more than is held floors at zero, so 2 continues minus 5 gives 0. AddContinue
	/// and SetContinues do not clamp, so they can store a negative value.
	/// </summary>
	public void MinumContinue(int continues) {
	
		i_continues -= continues;
		
		if (i_continues < 0) {
			
			i_continues = 0;
		}
	}

	public void SetContinues(int continues) {
	
		i_continues = continues;
	}

	public int GetContinues() {
	
		return i_continues;
	}


	// Dead time
	private float f_currentContinueTime = 0.0f;

	public void SetContinueTime(float time) {
		
		f_currentContinueTime = time;
	}
	
	public float GetContinueTime() {
		
		return f_currentContinueTime;	
	}



	
	private int i_lives = 0;
	
	public void AddLive(int live) {
		
		i_lives += live;
	}
	
	/// <summary>
	/// Same floor as continues: 1 life minus 3 leaves 0.
	/// </summary>
	public void MinumLive(int live) {
		
		i_lives -= live;
		
		if (i_lives < 0) {
			
			i_lives = 0;
		}
	}
	
	public void SetLives(int lives) {
		
		i_lives = lives;
	}
	
	public int GetLives() {
		
		return i_lives;
	}
	




	private int i_points = 0;
	
	public void AddPoints(int point) {
		
		i_points += point;
	}
	
	public void MinumPoints(int point) {
		
		i_points -= point;
		
		if (i_points < 0) {
			
			i_points = 0;
		}
	}
	
	public void SetPoints(int point) {
		
		i_points = point;
	}
	
	public int GetPoints() {
		
		return i_points;
	}

	/// <summary>
	/// Special
	/// </summary>
	private float f_currentSpecial = 0.0f;

	/// <summary>
	/// Does nothing until a player has spawned. After that the meter is clamped between 0 and the
	/// current character's info_special.f_power, so 8 plus 5 with a cap of 10 gives 10.
	/// </summary>
	public void IncrentSpecial(float power) {

		if (GetCurrentPlayer() != null) {

			f_currentSpecial += power;
			f_currentSpecial = Mathf.Clamp(f_currentSpecial, 0, GetCurrentPlayer().info_special.f_power);
		}
	}

	public void DecrementSpecial(float power) {
	
		if (GetCurrentPlayer() != null) {

			f_currentSpecial -= power;
			f_currentSpecial = Mathf.Clamp(f_currentSpecial, 0, GetCurrentPlayer().info_special.f_power);
		}
	}

	/// <summary>
	/// Unlike increment and decrement, this stores the value with no clamp and no player check.
	/// </summary>
	public void SetSpecial(float power) {
	
		f_currentSpecial = power;
	}

	public float GetSpecial() {
	
		return f_currentSpecial;
	}


	/// <summary>
	/// Character
	/// </summary>
	/// <returns>The player life.</returns>

	public float GetPlayerLife() {
	
		// Returns 0 while no player has spawned.
		float f = 0.0f;
		
		if (GetCurrentPlayer() != null) {

			f = GetCurrentPlayer().GetCurrentLife();
			
		}

		return f;
	}

	public string GetPlayerName() {
	
		// This fixed name is returned while no player has spawned.
		string s = "99 Vidas";;
		
		if (GetCurrentPlayer() != null) {
	
			s = GetCurrentPlayer().GetPlayerName();
			
		}

		return s;
	}



	// Current controlled player
	private PlayerController playerController_playerSelected = null;
	private PlayerController playerController_currentPlayerController = null;

	public PlayerController GetCurrentPlayer() {

		return playerController_currentPlayerController;
	}

	/// <summary>
	/// Returns null while no player has spawned.
	/// </summary>
	public PlayerController GetLastEnemy() {

		if (GetCurrentPlayer() != null) {
			
			return GetCurrentPlayer().GetDuckPlayer();
		}

		return null;
	}

	public Target GetCurrentPlayerSelfTarget() {

		if (GetCurrentPlayer() != null) {
			
			return playerController_currentPlayerController.target_playerTarget;
		}

		return null;
	}

	public void SetSelectedPlayer(PlayerController player) {
	
		playerController_playerSelected = player;
	}

	public PlayerController GetSelectedPlayer() {
	
		return playerController_currentPlayerController;
	}

	public void KillPlayer() {

		if (playerController_currentPlayerController != null) {

			playerController_currentPlayerController.KillPlayer();
		}
	}

	/// <summary>
	/// Continues and lives are zeroed before the kill so the player cannot come back. The state is
	/// then forced to GAME_OVER whatever it was before.
	/// </summary>
	public void DropPlayer() {

		SetContinues(0);
		SetLives(0);

		if (playerController_currentPlayerController != null) {
			
			playerController_currentPlayerController.KillPlayer();
		}

		enum_state = CURRENT_STATE.GAME_OVER;
	}


	public void SetInputKeys(UserInputKeys input) {
	
		inputKeys_keys = input;
	}

	public UserInputKeys GetInputKeys() {
	
		return inputKeys_keys;
	}


	public void SetPlayerInfoState(CURRENT_STATE state) {
	
		enum_state = state;
	}

	public CURRENT_STATE GetPlayerInfoState() {
		
		return enum_state;
	}


	public void SetPlayerId(PLAYER_ID id) {
	
		enum_playerId = id;
	}

	public PLAYER_ID GetPlayerId() {
		
		return enum_playerId;
	}



	/// <summary>
	/// Selected character
	/// </summary>
	private int i_currentCharacterIndex = 0;

	public void SetSelectedPlayerIndex(int index) {
	
		i_currentCharacterIndex = index;
	}

	public int GetSelectedIndex() {
		
		return i_currentCharacterIndex;
	}



	/// <summary>
	/// Game over
	/// </summary>
	/// <returns>true or false</returns>
	public bool GetGameOver() {
	
		// Only IN_GAME, CONTINUE and the two select-character states return false.
		if (GetPlayerInfoState() != CURRENT_STATE.OUT_GAME) {
		
			if (GetPlayerInfoState() == CURRENT_STATE.GAME_OVER) {
		
				return true;
			}

			return false;
		}

		return true;
	}


	// Respawn point
	private Vector3 v3_spawnPoint = Vector3.zero;

	private GameObject go_defaulSpawnPoin = null;

	public void SetSpawnPoint(Vector3 v3) {
	
		v3_spawnPoint = v3;
	}

	public Vector3 GetSpawnPoint() {

		return v3_spawnPoint;
	}

	public void SetDefaultSpawnPoint(GameObject go) {

		go_defaulSpawnPoin = go;
	}

	/// <summary>
	/// Falls back to the stored spawn point when no default object has been set.
	/// </summary>
	public Vector3 GetDefaultSpawnPoint() {
		
		if (go_defaulSpawnPoin != null) {
		
			return go_defaulSpawnPoin.transform.position;
		}

		return v3_spawnPoint;
	}



	/// <summary>
	/// Nothing happens unless SetSelectedPlayer was called first.
	/// </summary>
	public void SpawnPlayer(float positionX, float positionY, float airDisplacement) {

		if (playerController_playerSelected != null) {
			
			GameObject go_newPlayer = (GameObject)GameObject.Instantiate(playerController_playerSelected.gameObject);
			
			if (go_newPlayer != null) {

				// The clone is placed airDisplacement above the ground point that SetGround
				// receives below, and is then forced into the air state.
				go_newPlayer.transform.position = new Vector3(positionX, (positionY + airDisplacement), 0);

				// The component is looked up by its type name. If it is missing, the clone stays
				// in the scene but the current player does not change.
				PlayerController p_newPlayer = (PlayerController)go_newPlayer.GetComponent("PlayerController");

				if (p_newPlayer != null) {

					// Set current player
					playerController_currentPlayerController = p_newPlayer;

					// Set initial state of new player
					p_newPlayer.SetInvincibilityTime(2.0f);
					p_newPlayer.SetGround(new Vector3(positionX, positionY, 0));
					p_newPlayer.ForcePlayerInAirState();
					// The clone gets whatever keys are stored on this record at spawn time.
					p_newPlayer.SetInputKeys(inputKeys_keys);
					p_newPlayer.SetPlayerStageInfo(this);
				}

			}

		}
	}
}
