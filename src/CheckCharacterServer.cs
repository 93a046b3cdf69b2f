/*
 * Unlocks extra selectable characters, first from values saved in PlayerPrefs and then from a JSON
 * list fetched over HTTP. A caller obtains the persistent instance through GetInstance and calls
 * RequestCharacters, which only sets a flag. The next Update clears the flag and starts the
 * download only while either of the two tracked characters is still disabled. The download enables
 * or disables characters in GlobalInfo's selectable list and saves each result under a PlayerPrefs
 * key equal to the character id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckCharacterServer : MonoBehaviour {
    /// <summary>
    /// Indexes into GlobalInfo's selectable character list; their decimal text is also the
    /// PlayerPrefs key that stores whether each one is unlocked.
    /// </summary>
    private static int ID_TETINHA = 5;
    private static int ID_MAH = 4;

    /// <summary>
    /// Set in Awake, so GetInstance returns whatever component last ran Awake.
    /// </summary>
    private static CheckCharacterServer _instance;
    /// <summary>
    /// One-shot flag set by RequestCharacters and consumed by the next Update, so several calls in
    /// one frame start at most one request.
    /// </summary>
    private bool _request;

    #region Unity Methods

    void Awake() {
        // Survives scene loads, so unlock state applied here stays in effect across scenes.
        DontDestroyOnLoad(transform.gameObject);
        _instance = this;

        // Only a saved value of exactly 1 enables a character at startup; a missing key reads as 0
        // and leaves it as it is.
        if(PlayerPrefs.GetInt(ID_TETINHA.ToString(), 0) == 1) {
            GlobalInfo.Instance().GetSelectableCharacter(ID_TETINHA).b_enabled = true;
        }

        if (PlayerPrefs.GetInt(ID_MAH.ToString(), 0) == 1) {
            GlobalInfo.Instance().GetSelectableCharacter(ID_MAH).b_enabled = true;
        }
    }

    void Update () {
        if(_request) {
            _request = false;
            // Skips the request once both tracked characters are already enabled.
            if(!GlobalInfo.Instance().GetSelectableCharacter(ID_TETINHA).b_enabled || !GlobalInfo.Instance().GetSelectableCharacter(ID_MAH).b_enabled) {
                StartCoroutine(Requesting());
            }
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// When no instance exists and no object named CheckCharacterServer is found, a new object gets
    /// the component, whose Awake runs during AddComponent and sets _instance before the return.
    /// </summary>
    public static CheckCharacterServer GetInstance() {
        if (_instance == null) {
            GameObject go = GameObject.Find("CheckCharacterServer");
            if (go == null) {
                go = new GameObject("CheckCharacterServer");
                go.AddComponent<CheckCharacterServer>();
            }
        }

        return _instance;
    }

    public void RequestCharacters() {
        _request = true;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Waits at most 30 seconds of real time, unaffected by Time.timeScale, then parses the reply
    /// only if it finished without error.
    /// </summary>
    private IEnumerator Requesting() {
        var url = "http://www.studio.example/games/99VidasOJogo/manager/game.php";

        var www = new WWW(url);
        float timeout = Time.realtimeSinceStartup + 30.0f;

        while (!www.isDone && Time.realtimeSinceStartup < timeout) {
            yield return null;
        }

        if (www.isDone && www.error == null) {
            string json = www.text;

            if (!string.IsNullOrEmpty(json)) {
                var hash = MiniParseJSON.JsonDecode(json) as Hashtable;
                if (hash != null && hash.ContainsKey("arrObjInfo")) {
                    // Each entry is expected to be a table whose "id" and "available" values are
                    // strings; TryParse leaves 0 when the text is not a number.
                    var listObjs = (ArrayList)hash["arrObjInfo"];
                    for (int i = 0; i < listObjs.Count; i++) {
                        Hashtable item = (Hashtable)listObjs[i];

                        string s_id = (string)item["id"];
                        int id;
                        int.TryParse(s_id, out id);

                        string s_available = (string)item["available"];
                        int available;
                        int.TryParse(s_available, out available);

                        // A character with any nonzero saved value is enabled directly and the
                        // server's "available" value is ignored for it.
                        int unlocked = PlayerPrefs.GetInt(s_id, 0);
                        if (unlocked == 0) {
                            // The id only takes effect when it falls inside the list's index
                            // range; for example, {"id":"4","available":"1"} with nothing saved
                            // enables entry 4 and saves 1 under key "4", so the next Awake enables
                            // it without a download.
                            for (int j = 0; j < GlobalInfo.Instance().GetSelectableCharactersList().Count; j++) {
                                if (id == j) {
                                    GlobalInfo.Instance().GetSelectableCharacter(j).b_enabled = available == 1 ? true : false;

                                    PlayerPrefs.SetInt(s_id, available);

                                    break;
                                }
                            }
                        } else {
                            GlobalInfo.Instance().GetSelectableCharacter(id).b_enabled = true;
                        }
                    }
                }
            }
        }

    }

    #endregion
}
