/*
 * Holds settings that persist across the game: player input mappings, the roster of selectable
 * characters, audio and transparency levels, and difficulty. It lives on a scene object that is
 * found or created by name and survives scene loads. Values live in fields for runtime use, while
 * separate Save/Load methods read and write PlayerPrefs, so callers have to pair them themselves.
 * SetGameDifficulty is the one Set method that also persists. SelectableCharacter records which
 * player has picked a character and whether that character is unlocked.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SelectableCharacter
{
	public PlayerController controller_playerController;
	public string str_selectableIcon;
	public string str_lockedIcon;
	public bool b_enabled;
	
	/// <summary>
	/// NONE means no player has selected this character; otherwise it holds the selecting player's
	/// id.
	/// </summary>
	private PlayerStageInfo.PLAYER_ID enum_id;
	
	public string character_name;
	public string character_height;
	public string character_weight;
	public string character_special;
	
	public List<AudioClipPlus> selectionAudio;
	
	public bool GetCharacterSelected()
	{
		return enum_id == PlayerStageInfo.PLAYER_ID.NONE ? false : true;
	}
	
	public void SetPlayerSelected(PlayerStageInfo.PLAYER_ID player)
	{
		enum_id = player;
	}
	
	public void SetPlayerDeselected()
	{
		enum_id = PlayerStageInfo.PLAYER_ID.NONE;
	}
	
	public PlayerStageInfo.PLAYER_ID GetMasterPlayerId()
	{
		return enum_id;
	}
	
	public void SetPlayerController(PlayerController controller)
	{
		controller_playerController = controller;
	}
	
	public void SetSelectableCharacterEnabled(bool enabled)
	{
		b_enabled = enabled;
	}
	
	public bool GetSelectableCharacterEnabled()
	{
		return b_enabled;
	}
	
	public PlayerController GetPlayerController()
	{
		return controller_playerController;
	}
	
	public string GetSelectableIcon()
	{
		return str_selectableIcon;
	}
	
	public string GetLockedIcon()
	{
		return str_lockedIcon;
	}
}

public class GlobalInfo : MonoBehaviour {
	
	public enum GameDifficulty 
	{
		Izzy,
		Normal,
		Elite
	}
	
	/// <summary>
	/// PlayerPrefs keys; each *_Id key holds an integer kept separately from the float level and
	/// read back as 5 when unset.
	/// </summary>
	public const string PLAYER_PREFS_KEY_BGM_VOLUME = "BGM_Volume";
	public const string PLAYER_PREFS_KEY_BGM_VOLUME_ID = "BGM_Volume_Id";
	
	public const string PLAYER_PREFS_KEY_SFX_VOLUME = "SFX_Volume";
	public const string PLAYER_PREFS_KEY_SFX_VOLUME_ID = "SFX_Volume_Id";
	
	public const string PLAYER_PREFS_KEY_TRANSP = "Transp";
	public const string PLAYER_PREFS_KEY_TRANSP_ID = "Transp_Id";
	
	public const string PLAYER_PREFS_KEY_DIFFICULTY = "Difficulty";
	
	private static GlobalInfo s_instance;
	
	public UserInputKeys input_player1;
	public UserInputKeys input_player2;
	public UserInputKeys input_player3;
	public UserInputKeys input_player4;
	
	public List<SelectableCharacter> list_selectableCharacters = new List<SelectableCharacter>();
	
	[Range(0, 1)]
	public float f_bgmVolume = 1;
	[Range(0, 1)]
	public float f_sfxVolume = 1;
	[Range(0, 1)]
	public float f_transp = 1;
	
	/// <summary>
	/// Indices into list_selectableCharacters for the two unlockable characters; the same numbers,
	/// as strings, are their PlayerPrefs keys.
	/// </summary>
	public static int ID_TETINHA = 5;
	public static int ID_MAH = 4;
	
	private GlobalInfo.GameDifficulty currentDifficulty = GlobalInfo.GameDifficulty.Normal;
	
	/// <summary>
	/// Resolves the singleton lazily by finding a GameObject named "GlobalInfo" and adds the
	/// component only when that object does not exist; an existing object without the component
	/// yields null.
	/// </summary>
	public static GlobalInfo Instance()
	{
		if(s_instance == null)
		{
			GlobalInfo glob;
			
			GameObject go = GameObject.Find("GlobalInfo"); 
			
			if (go == null)
			{
				go = new GameObject("GlobalInfo");
				glob = go.AddComponent("GlobalInfo") as GlobalInfo;
			}
			else
			{
				glob = (GlobalInfo)go.GetComponent("GlobalInfo");
			}
			
			s_instance = glob;
		}
		
		return s_instance;
	}
	
	/// <summary>
	/// Restores unlocked characters: a stored value of 1 under a character's index key enables that
	/// roster entry.
	/// </summary>
	void Awake()
	{	
		DontDestroyOnLoad(this.gameObject);
		
		if(PlayerPrefs.GetInt(ID_TETINHA.ToString(), 0) == 1) {
			GlobalInfo.Instance().GetSelectableCharacter(ID_TETINHA).b_enabled = true;
		}
		
		if(PlayerPrefs.GetInt(ID_MAH.ToString(), 0) == 1) {
			GlobalInfo.Instance().GetSelectableCharacter(ID_MAH).b_enabled = true;
		}
		
		s_instance = this;
	}
	
	void OnApplicationQuit()
	{
		GoogleAnalyticsHelper.LogEvent("Tempo_Total_Jogo", GlobalUtils.SecondsToMinSecondsText(Time.realtimeSinceStartup), 1);
	}
	
	/// <summary>
	/// Writes the flag to PlayerPrefs before enabling the entry in memory, so Awake re-enables it
	/// in later sessions; UnlockMah follows the same steps.
	/// </summary>
	public static void UnlockTetinha()
	{
		PlayerPrefs.SetInt(ID_TETINHA.ToString(), 1);
		GlobalInfo.Instance().GetSelectableCharacter(ID_TETINHA).b_enabled = true;
	}
	
	public static void UnlockMah()
	{
		PlayerPrefs.SetInt(ID_MAH.ToString(), 1);
		GlobalInfo.Instance().GetSelectableCharacter(ID_MAH).b_enabled = true;
	}
	
	/// <summary>
	/// Clamped to 0..1, e.g. 1.3 becomes 1; nothing is saved here, which is SaveBgmVolume's job.
	/// </summary>
	public void SetBgmVolume(float volume)
	{
		f_bgmVolume = volume;
		f_bgmVolume = Mathf.Clamp(f_bgmVolume, 0.0f, 1.0f);
	}
	
	public float GetBgmVolume()
	{
		return f_bgmVolume;
	}
	
	public void SaveBgmVolume(float volume)
	{
		PlayerPrefs.SetFloat(PLAYER_PREFS_KEY_BGM_VOLUME, volume);
	}
	
	public float LoadBgmVolume()
	{
		return PlayerPrefs.GetFloat(PLAYER_PREFS_KEY_BGM_VOLUME, 1);
	}
	
	public void SaveBgmVolumeId(int volumeId)
	{
		PlayerPrefs.SetInt(PLAYER_PREFS_KEY_BGM_VOLUME_ID, volumeId);
	}
	
	public int LoadBgmVolumeId()
	{
		return PlayerPrefs.GetInt(PLAYER_PREFS_KEY_BGM_VOLUME_ID, 5);
	}
	
	public void SetSfxVolume(float volume)
	{
		f_sfxVolume = volume;
		f_sfxVolume = Mathf.Clamp(f_sfxVolume, 0.0f, 1.0f);
	}
	
	public float GetSfxVolume()
	{
		return f_sfxVolume;
	}
	
	public void SaveSfxVolume(float volume)
	{
		PlayerPrefs.SetFloat(PLAYER_PREFS_KEY_SFX_VOLUME, volume);
	}
	
	public float LoadSfxVolume()
	{
		return PlayerPrefs.GetFloat(PLAYER_PREFS_KEY_SFX_VOLUME, 1);
	}
	
	public void SaveSfxVolumeId(int volumeId)
	{
		PlayerPrefs.SetInt(PLAYER_PREFS_KEY_SFX_VOLUME_ID, volumeId);
	}
	
	public int LoadSfxVolumeId()
	{
		return PlayerPrefs.GetInt(PLAYER_PREFS_KEY_SFX_VOLUME_ID, 5);
	}
	
	public void SetTransp(float transp)
	{
		f_transp = transp;
		f_transp = Mathf.Clamp(f_transp, 0.0f, 1.0f);
	}
	
	public float GetTransp()
	{
		return f_transp;
	}
	
	public void SaveTransp(float transp)
	{
		PlayerPrefs.SetFloat(PLAYER_PREFS_KEY_TRANSP, transp);
	}
	
	public float LoadTransp()
	{
		return PlayerPrefs.GetFloat(PLAYER_PREFS_KEY_TRANSP, 1);
	}
	
	public void SaveTranspId(int transpId)
	{
		PlayerPrefs.SetInt(PLAYER_PREFS_KEY_TRANSP_ID, transpId);
	}
	
	public int LoadTranspId()
	{
		return PlayerPrefs.GetInt(PLAYER_PREFS_KEY_TRANSP_ID, 5);
	}

	/// <summary>
	/// Updates the field and writes PlayerPrefs; the int overload casts directly, with 0 Izzy, 1
	/// Normal and 2 Elite.
	/// </summary>
	public void SetGameDifficulty(GlobalInfo.GameDifficulty difficulty) 
	{
		currentDifficulty = difficulty;
		SaveDifficulty(difficulty);
	}

	public void SetGameDifficulty(int difficulty)
	{
		SetGameDifficulty( (GlobalInfo.GameDifficulty)difficulty );
	}

	public GlobalInfo.GameDifficulty GetGameDifficulty()
	{
		return currentDifficulty;
	}

	public void SaveDifficulty(GlobalInfo.GameDifficulty difficulty)
	{
		SaveDifficulty((int)difficulty);
	}
	
	public void SaveDifficulty(int difficulty)
	{
		PlayerPrefs.SetInt(PLAYER_PREFS_KEY_DIFFICULTY, difficulty);
	}
	
	/// <summary>
	/// Returns the stored value, defaulting to 1 (Normal), without updating currentDifficulty.
	/// </summary>
	public GlobalInfo.GameDifficulty LoadDifficulty()
	{
		return (GlobalInfo.GameDifficulty) PlayerPrefs.GetInt(PLAYER_PREFS_KEY_DIFFICULTY, 1);
	}
	
	public UserInputKeys GetPlayer1InputKeys()
	{
		return input_player1;
	}
	
	public UserInputKeys GetPlayer2InputKeys()
	{
		return input_player2;
	}
	
	public UserInputKeys GetPlayer3InputKeys()
	{
		return input_player3;
	}
	
	public UserInputKeys GetPlayer4InputKeys()
	{
		return input_player4;
	}
	
	public List<SelectableCharacter> GetSelectableCharactersList()
	{
		return list_selectableCharacters;
	}
	
	public int GetTotalSelectableCharacters()
	{
		return list_selectableCharacters.Count;
	}
	
	/// <summary>
	/// Returns null for any index at or beyond Count.
	/// </summary>
	public SelectableCharacter GetSelectableCharacter(int index)
	{
		if(index < GetTotalSelectableCharacters()) {
			return list_selectableCharacters[index];
		}
		
		return null;
	}
	
	/// <summary>
	/// Matches controllers by reference and skips entries without one; a null controller returns
	/// null.
	/// </summary>
	public SelectableCharacter GetSelectableCharacter(PlayerController controller)
	{
		if(controller != null) {
			foreach(SelectableCharacter selectable in list_selectableCharacters)
			{
				if(selectable.GetPlayerController() != null) {
					if(selectable.GetPlayerController() == controller)
					{
						return selectable;
					}
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Adds only controllers not already in the roster; new entries start with b_enabled false.
	/// </summary>
	public void AddSelectableCharacter(PlayerController controller, string normalIcon, string lockedIcon)
	{
		if(controller != null) {
			if(!PlayerControllerInSelectableCharacterList(controller)) {
				SelectableCharacter sel = new SelectableCharacter();
				sel.SetPlayerController(controller);
				
				list_selectableCharacters.Add(sel);
			}
		}
	}
	
	public bool PlayerControllerInSelectableCharacterList(PlayerController controller)
	{
		if(controller != null) {
			foreach(SelectableCharacter selectable in list_selectableCharacters)
			{
				if(selectable.GetPlayerController() != null) {
					if(selectable.GetPlayerController() == controller)
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Clears the selection of every character held by that player id, since more than one entry
	/// can match.
	/// </summary>
	public void ResetSelectableCharacter(PlayerStageInfo.PLAYER_ID id)
	{
		foreach(SelectableCharacter selectable in list_selectableCharacters)
		{
			if(selectable.GetMasterPlayerId() == id)
			{
				selectable.SetPlayerSelected(PlayerStageInfo.PLAYER_ID.NONE);
			}
		}
	}
	
	public void ResetAllSelectableCharacter()
	{
		foreach(SelectableCharacter selectable in list_selectableCharacters)
		{
			selectable.SetPlayerSelected(PlayerStageInfo.PLAYER_ID.NONE);
		}
	}
	
	/// <summary>
	/// Detaches and hides player 1's mobile joystick and disables its jump dialog button;
	/// input_player1 and its joystick must be set.
	/// </summary>
	public void ChangeSceneClearMobileStick()
	{
		GetPlayer1InputKeys().joystick_mobile.RemoveParent();
		GetPlayer1InputKeys().joystick_mobile.HideJoystick(true);
		GetPlayer1InputKeys().joystick_mobile.EnableJumpDialogButton(false);
	}
}
