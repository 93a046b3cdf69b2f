/*
 * Each frame re-applies the global SFX or BGM volume to the clip's stored source, so volume
 * changes reach sounds already playing; when both flags are set the BGM volume wins because it is
 * written last.
 */
using UnityEngine;

public class AudioClipPlusBehaviour : MonoBehaviour {
	
	public AudioClipPlus acp_audioClip;
	
	public bool b_updateVolumeForSfx;
	public bool b_upadeVolumeFoBgm;
	
	void Update () {
		if(acp_audioClip.audioS_audioSource != null) {
			if(b_updateVolumeForSfx) {
				acp_audioClip.audioS_audioSource.volume = acp_audioClip.f_volume * GlobalInfo.Instance().GetSfxVolume(); 
			}
			
			if(b_upadeVolumeFoBgm) {
				acp_audioClip.audioS_audioSource.volume = acp_audioClip.f_volume * GlobalInfo.Instance().GetBgmVolume(); 
			}
		}
	}
}
