/*
 * On awake, caps the frame rate at 60 and rescales the full-screen resolution by a factor that
 * maps the longer screen side to 1920 or 1280. Start blanks two Text labels. Load adds a scene
 * additively, freezes game time, and polls the load every 0.1 real seconds, then restores time
 * when the load finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
//просто высчитывает разрешение
public class Preloader : MonoBehaviour {
	Animator ani;
	bool isLoaded;


	public string sceneToLoad;

	public Text text;
	//установки перед запуском
	void Awake() {
		ani = gameObject.GetComponent<Animator>();
		SetQuality();
	}

	void SetQuality(){
		Application.targetFrameRate = 60;
		ChangeResolution ();
	}

	public static float DeviceDiagonalSizeInInches()
	{
		float screenWidth = Screen.width / Screen.dpi;
		float screenHeight = Screen.height / Screen.dpi;
		float diagonalInches = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));

		return diagonalInches;
	}
	void ChangeResolution(){
		float w = Screen.width;
		float h = Screen.height;
		if (h>w) {
			w = h;
		}
		float mult = 1f;
		// A 2560 side gives 1920/2560 = 0.75 and a 1600 side gives 1280/1600 = 0.8; a side of
		// exactly 1920, or of 1280 or less, keeps 1.
		if (w > 1920) {
			mult = (1f / (w / 1920f));
		} else if (w > 1280 && w < 1920) {
			mult = (1f / (w / 1280f));
		} else {
			mult = 1f;
		}
		Screen.SetResolution (
			(int)(Display.main.systemWidth * mult), (int)(Display.main.systemHeight * mult), true);
		Application.targetFrameRate = 60;
	}
	// Use this for initialization
	void Start () {
		text.text = "";
		transform.Find ("Image/Text").GetComponent<Text>().text = "";
	}

	void Load() {
		AsyncOperation ao = SceneManager.LoadSceneAsync(sceneToLoad, LoadSceneMode.Additive);
		StartCoroutine(CheckLoaded(ao));
		Time.timeScale = 0f;

	}
	public void Desrtoy(){
		SceneManager.UnloadSceneAsync ("Preloader");
	}
	
	IEnumerator CheckLoaded(AsyncOperation ao) {
		// This is a real-time wait, since Load sets timeScale to zero.
		yield return new WaitForSecondsRealtime(0.1f);

		if (ao.isDone){
			// isLoaded keeps FinishLoading to a single run.
			if (!isLoaded) FinishLoading();
		} else
			StartCoroutine(CheckLoaded(ao));
	}
	//событие загрузка файлов йгры закончена, после этого неоходимо подпроисать её
	void FinishLoading() {
		isLoaded = true;
		Time.timeScale = 1f;
	}
}
