/*
 * Serializable pair of an AudioClipPlus and a name, which defaults to "BGM".
 */
using UnityEngine;


[System.Serializable]
public class DetailedBGMInfo
{
	public AudioClipPlus acp_audio = null;
	public string bgmName = "BGM";
}
