/*
 * Each click moves a sound toggle one step: music muted, then effects muted too, then both
 * unmuted, and one of three icons is shown to match. On enable it picks the icon from
 * SoundManager's mute flags.
 */
using UnityEngine;
//кнопка для включения/выключения звуков
public class SoundButton : MonoBehaviour {

	public GameObject iconMusic;
	public GameObject iconSound;
	public GameObject iconMute;

//при нажатии показываем следующую кнопку
	public void BT_Click(){
		if (!SoundManager.instance.musicMute) {
			SoundManager.instance.MuteMusic ();
			SetMute (1);
		} else if (!SoundManager.instance.sfxMute) {
			SoundManager.instance.MuteSFX ();
			SetMute (0);
		} else {
			SoundManager.instance.UnMuteSFX ();
			SoundManager.instance.UnMuteMusic ();
			SetMute (2);
		}
		// The click plays after the mute change, so it is silent once effects are muted.
		SoundManager.Click ();
	}
//при первой загрузке берем значение из настроек
	void OnEnable(){
		ManualUpdate ();
		
	}

	public void ManualUpdate(){
		if (SoundManager.instance != null) {
			// Music on with effects muted matches no branch, so the icons stay unchanged.
			if (SoundManager.instance.musicMute && SoundManager.instance.sfxMute) {
				SetMute (0);
			}
			if (SoundManager.instance.musicMute && !SoundManager.instance.sfxMute) {
				SetMute (1);
			}
			if (!SoundManager.instance.musicMute && !SoundManager.instance.sfxMute) {
				SetMute (2);
			}
		}
	}
//иконка звука, музыки, оба выключены
	public void SetMute(int type){
		// Types other than 0, 1 or 2 leave every icon as it was.
		if (type == 2) {
			iconMusic.SetActive (true);
			iconSound.SetActive (false);
			iconMute.SetActive (false);
		} else if (type == 1) {
			iconMusic.SetActive (false);
			iconSound.SetActive (true);
			iconMute.SetActive (false);
		} else if (type == 0) {
			iconMusic.SetActive (false);
			iconSound.SetActive (false);
			iconMute.SetActive (true);
		}
	}
}
