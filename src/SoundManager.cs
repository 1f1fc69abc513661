using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Audio;
//скрипт запивается на перманентную сцену
public class SoundManager : MonoBehaviour {
//массив звуков звуков, кроме музыки
	public AudioClip[] sounds;
//группа аудио миксера для музыки
	public AudioMixerGroup MusicAudioMixerGroup;
//группа аудио миксера для звуков
	public AudioMixerGroup SoundsAudioMixerGroup;
//группа аудио миксера для эффетов 1
	public AudioMixerGroup SoundFX1AudioMixerGroup;
//группа аудио миксера для эффетов 2
	public AudioMixerGroup SoundFX2AudioMixerGroup;
//группа аудио миксера для эффетов интерфейса
	public AudioMixerGroup SoundFXUIAudioMixerGroup;
	 
//для доступа из вне
	public static SoundManager instance;

//МУТ для музыки
	public bool musicMute;
//МУТ для ЭФФЕКТОВ
	public bool sfxMute;
//флаг старта музыки
	public bool playMusicOnStart;
//задержка перед запуском музыки, полезно для начала на большом экране
	public int deleayPlayMusicOnStart;

//имя и источник музыки
	public string startMusic = "music";
	private GameObject musicClip;
	private AudioSource musicAudioOut;
//списки каналов
	private List<GameObject> soundClips_ch1 = new List<GameObject>();
	private List<GameObject> soundClips_ch2 = new List<GameObject>();
	private List<GameObject> soundClips_ch3 = new List<GameObject>();

//проверка синглтона
	void Awake(){
		if (instance == null){
			instance = this;
			//не удалять при загрузке сцен
			DontDestroyOnLoad(gameObject);

			//создаем объект на котором находится музыка
			GameObject mus=new GameObject();
			mus.transform.parent = gameObject.transform;
			mus.name = "Music";
			musicAudioOut=mus.AddComponent<AudioSource>();
			mus.AddComponent<SoundCell>();
			musicAudioOut.outputAudioMixerGroup = MusicAudioMixerGroup;
		}else if (instance != this){
			//уничтожаем если уже инициализировали
			Destroy(gameObject);
		} 

	}
//устанавливаем состояние звуков и проигрываем музыку при надобности
	public void Start(){
		if (PlayerPrefs.GetInt("sfx") == 0) UnMuteSFX(); else MuteSFX();
		if (PlayerPrefs.GetInt("music") == 0) UnMuteMusic(); else MuteMusic();
		if (playMusicOnStart) Invoke ("PlayOnStart", deleayPlayMusicOnStart);
	}
	void PlayOnStart(){
		PlayMusic (startMusic, true);
	}
//выключить музыку
	public void MuteMusic(){
		musicMute = true;
		PlayerPrefs.SetInt ("music", 1);
		AudioMixer mixer = MusicAudioMixerGroup.audioMixer;
		mixer.SetFloat ("VolumeMusic", -80.0f);
	}
//включить
	public void UnMuteMusic(){
		PlayerPrefs.SetInt ("music", 0);
		musicMute = false;
		AudioMixer mixer = MusicAudioMixerGroup.audioMixer;
		mixer.SetFloat ("VolumeMusic", 0f);
	}
//выключить звуки
	public void MuteSFX(){
		PlayerPrefs.SetInt ("sfx", 1);
		sfxMute = true;
		AudioMixer mixer = MusicAudioMixerGroup.audioMixer;
		mixer.SetFloat ("VolumeSFX", -80.0f);
	}
//включить
	public void UnMuteSFX() {
		PlayerPrefs.SetInt ("sfx", 0);
		sfxMute = false;
		AudioMixer mixer = MusicAudioMixerGroup.audioMixer;
		mixer.SetFloat ("VolumeSFX", 0f);
	}
//проиграть музыку из массива аудио файлов
	public void PlayMusic(string music, bool loop=false) {
		musicAudioOut.Stop ();
		
		AudioClip clip = GetClip (music);
		if (clip != null) {
			
			musicAudioOut.loop = loop;
			musicAudioOut.clip = clip;
			musicAudioOut.Play ();
		}
	}
//остановить
	public void StopMusic()
	{
		musicAudioOut.Stop ();
	}
//проиграть звук из массива аудио файлов, нужно указать канал, ID-можно не использовать в этом случае проигрывается одновременно сколько угодно звуков
	public void PlayFX(string clip, SoundManager.SoundFXChannel channel= SoundManager.SoundFXChannel.First, bool loop = false, string ID = "sound", Vector3 position=new Vector3(), float volume=1) {
		AudioClip c = GetClip (clip);
		if (c != null) {
			GameObject mus = new GameObject ();
			mus.name = "sound_" + clip;
			mus.transform.position = position;
			AudioSource mus_source = mus.AddComponent<AudioSource> ();
			mus.AddComponent<SoundCell> ();
			mus.GetComponent<SoundCell> ().ID = ID;
			mus_source.loop = loop;
			mus_source.volume = volume;
			if (channel == SoundFXChannel.First) {
				soundClips_ch1.Add (mus);
				mus_source.outputAudioMixerGroup = SoundFX1AudioMixerGroup;
			}else if (channel == SoundFXChannel.Second) {
				soundClips_ch2.Add (mus);
				mus.transform.parent = gameObject.transform;
				mus_source.outputAudioMixerGroup = SoundFX2AudioMixerGroup;
			}else if (channel == SoundFXChannel.Third) {
				soundClips_ch3.Add (mus);
				mus_source.outputAudioMixerGroup = SoundFXUIAudioMixerGroup;
			}
			mus_source.clip = c;
			mus_source.Play ();
		}
	}
//пауза
//переключаем паузу, если передаем true делаем все объекты на паузе
	public void Pause(bool value) {
		if (value) {
			musicAudioOut.Pause ();
			foreach(GameObject go in soundClips_ch1)
			{
				if (go.GetComponent<AudioSource> ().isPlaying) {
					go.GetComponent<SoundCell> ().pause = true;
				}
			}
			foreach(GameObject go in soundClips_ch2)
			{
				if (go.GetComponent<AudioSource> ().isPlaying) {
					go.GetComponent<SoundCell> ().pause = true;
				}
			}
		} else {
			musicAudioOut.UnPause ();
			foreach(GameObject go in soundClips_ch1)
			{
				if (go.GetComponent<SoundCell> ().pause) {
					go.GetComponent<SoundCell> ().pause = false;
				}
			}
			foreach(GameObject go in soundClips_ch2)
			{
				if (go.GetComponent<SoundCell> ().pause) {
					go.GetComponent<SoundCell> ().pause = false;
				}
			}
		}
	}
//вытаскиваем из массива аудиофаил по его имени
	AudioClip GetClip(string name)
	{
		if (sounds.Length > 0) {
			foreach (AudioClip ac in sounds) {
				if (ac.name == name) {
					return ac;
				}
			}
			return null;
		}
		return null;
	}
//останавливаем звук
	public void StopFX(string ID=""){
		foreach(GameObject go in soundClips_ch1)
		{
			if (go.GetComponent<SoundCell> ().ID==ID) {
				go.GetComponent<AudioSource> ().Stop ();
				go.GetComponent<SoundCell> ().stoped = true;
			}
		}
		foreach(GameObject go in soundClips_ch2)
		{
			if (go.GetComponent<SoundCell> ().ID==ID) {
				go.GetComponent<AudioSource> ().Stop ();
				go.GetComponent<SoundCell> ().stoped = true;
			}
		}
		foreach(GameObject go in soundClips_ch3)
		{
			if (go.GetComponent<SoundCell> ().ID==ID) {
				go.GetComponent<AudioSource> ().Stop ();
				go.GetComponent<SoundCell> ().stoped = true;
			}
		}
	}
//очищаем список ссылок на эффекты без удаления объектов в массиве
	public void StopAllFX(){
		foreach(GameObject go in soundClips_ch1)
		{
			go.GetComponent<AudioSource> ().Stop ();
			go.GetComponent<SoundCell> ().stoped = true;
		}
		foreach(GameObject go in soundClips_ch2)
		{
			go.GetComponent<AudioSource> ().Stop ();
			go.GetComponent<SoundCell> ().stoped = true;
		}
		foreach(GameObject go in soundClips_ch3)
		{
			go.GetComponent<AudioSource> ().Stop ();
			go.GetComponent<SoundCell> ().stoped = true;
		}
	}
//при обновлении проходимся по массиву звуков
//проверяем пауза ли это или проигрывается
	void CheckStopedSounds(List<GameObject> soundClips){
		foreach (GameObject go in soundClips) {
			if (go != null && !go.GetComponent<SoundCell> ().toRemove) {
				if (go.GetComponent<SoundCell> ().pause) {
					go.GetComponent<AudioSource> ().Pause ();
				} else {
					go.GetComponent<AudioSource> ().UnPause ();
				}
				
				if (!go.GetComponent<AudioSource> ().isPlaying) {
					if (!go.GetComponent<SoundCell> ().pause) {
						go.GetComponent<SoundCell> ().toRemove = true;
					}
				} else if (go.GetComponent<SoundCell> ().pause) {
					go.GetComponent<AudioSource> ().Pause ();
				} else {
					go.GetComponent<AudioSource> ().UnPause ();
				}
					
			}
		}
	}
//если взводим проверку что пора очистить
	void SetToStopSounds(List<GameObject> soundClips){
		foreach (GameObject go in soundClips) {
			go.GetComponent<SoundCell> ().toRemove = true;
		}
	}
//очищаем массив
	void RemoveStopedSounds(List<GameObject> soundClips){
		for (int i = 0; i < soundClips.Count; i++) {
			if (soundClips [i] == null || soundClips [i].GetComponent<SoundCell> ().toRemove) {
				Destroy (soundClips [i]);
				soundClips.RemoveAt (i);
				i--;
			}
		}

	}
//проверям звуки и очищаем список
	void Update(){
	//переводим соправку в объекты которые пора убрать
		CheckStopedSounds (soundClips_ch1);
		CheckStopedSounds (soundClips_ch2);
		CheckStopedSounds (soundClips_ch3);

		//удаляем объекты
		RemoveStopedSounds (soundClips_ch1);
		RemoveStopedSounds (soundClips_ch2);
		RemoveStopedSounds (soundClips_ch3);
	}
	//очищаем полностью аудио плеер
	public void ClearSounds(){
		SetToStopSounds (soundClips_ch1);
		SetToStopSounds (soundClips_ch2);
		SetToStopSounds (soundClips_ch3);
		RemoveStopedSounds (soundClips_ch1);
		RemoveStopedSounds (soundClips_ch2);
		RemoveStopedSounds (soundClips_ch3);
		
	}
//для доступа из вне
	public static void Click() {
		PlaySfx ("button_" + Random.Range(1,3));
	}
//для доступа из вне
	public static void PlaySfx(string name,float v=1.0f,string ID="sound",bool loop=false,int channel=1)
	{
		if (instance != null&&!instance.sfxMute) {
			if (channel == 1) {
				instance.PlayFX (name, SoundManager.SoundFXChannel.First, loop, ID,new Vector3(),v);
			}
			if (channel == 2) {
				instance.PlayFX (name, SoundManager.SoundFXChannel.Second, loop, ID,new Vector3(),v);
			}
			if (channel == 3) {
				instance.PlayFX (name, SoundManager.SoundFXChannel.Third, loop, ID,new Vector3(),v);
			}
		}
	}
//для доступа из вне
	public static void StopSfx(string ID="sound"){
		if (instance != null) {
			instance.StopFX (ID);
		}
	}
	public static void StopAllSfx(){

		if (instance != null) {
			instance.StopAllFX ();
		}
	}
	//для доступа из вне
	public static void PlaySfxAtPoint(string name,Vector3 position,float volume=1.0f)
	{
		if (instance != null&&!instance.sfxMute) {

			instance.PlayFX (name, SoundManager.SoundFXChannel.First, false, "sound", position, volume);

		}
	}
//ЭНУМ
	public enum SoundFXChannel{
		First,
		Second,
		Third
	}
}
