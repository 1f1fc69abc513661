using UnityEngine;
//запускает проигрывание звука на сцене
//можно запустить звук у анимации и пр.
public class SoundPlay : MonoBehaviour {
	public bool playOnAwake;
	public string soundName=string.Empty;
	public bool loop;
	// Use this for initialization
	void Start () {
		if (soundName != string.Empty && playOnAwake) {
			SoundManager.instance.PlayFX(soundName,SoundManager.SoundFXChannel.First,loop);
		}
	}
	//устанавливаем имя вне зависимости что указано
	public void PlaySound(string name=""){
		if (name == string.Empty) {
			SoundManager.instance.PlayFX (soundName, SoundManager.SoundFXChannel.First);
		} else {
			SoundManager.instance.PlayFX (name, SoundManager.SoundFXChannel.First);
		}
	}
	//проигрываем звук по имени следующим образом попадая в его имя цифрами
	//name=name+1 c вероятностью 33%
	//name=name+2 с вероятностью 33%
	//name=name+3 с вероятностью 33%
	//так сделано потяму что обычно нужно помнаму попадать в цифры у звуков
	//например старт1, старт2, старт3
	public void PlaySoundRnd( string name){

		int rnd = Random.Range (0, 100);
		string name_Sound = string.Empty;
		if (rnd <= 33) {

			name_Sound = name + 1;
		} else if (rnd > 33 && rnd <= 66) {
			name_Sound = name + 2;
		} else {
			name_Sound = name + "3";
		}

		SoundManager.instance.PlayFX (name_Sound, SoundManager.SoundFXChannel.First);
	}
	public void PlaySoundRnd2(string name){
		
		int rnd = Random.Range (0, 100);
		string name_Sound = string.Empty;
		if (rnd <= 15 ) {
			
			name_Sound = name + 1;
		} else if (rnd > 15 && rnd <= 30) {
			name_Sound = name + 2;
		} else if (rnd > 30 && rnd <= 45) {
			name_Sound = name + "3";
		} else if (rnd > 45 && rnd <= 60) {
			name_Sound = name + "4";
		} else if (rnd > 60 && rnd <= 75) {
			name_Sound = name + "5";
		} else {
			name_Sound = name + "6";
		}
		SoundManager.instance.PlayFX (name_Sound, SoundManager.SoundFXChannel.First);
	}

}
