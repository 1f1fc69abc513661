/*
 * Loads the "Game" scene additively and keeps a status line busy meanwhile. LoadGame starts the
 * load after 0.1 s, and CheckIfLoaded polls every half second by starting a new copy of itself
 * until the operation is done. It then cycles nine fixed messages, time seconds each, and clears
 * the text. Every wait uses real time, so it runs even with timeScale 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class PreloaderScript : MonoBehaviour
{
	public Image bg;
	public GameObject dots;
	public GameObject loading;
	/// <summary>
	/// Seconds each status message stays on screen.
	/// </summary>
	float time = 1;
	
	// Use this for initialization
	void Start()
	{
		StartCoroutine(LoadGame());
	}

	IEnumerator LoadGame()
	{
		yield return new WaitForSecondsRealtime(0.1f);
		loading.SetActive(true);
		loading.GetComponent<Text>().text = "Please Wait. Loading..";
		AsyncOperation ao = SceneManager.LoadSceneAsync("Game", LoadSceneMode.Additive);
		StartCoroutine(CheckIfLoaded(ao));
	}
	IEnumerator CheckIfLoaded(AsyncOperation ao)
	{
		yield return new WaitForSecondsRealtime(0.5f);
		if (ao.isDone)
		{
			dots.SetActive(true);
			loading.GetComponent<Text>().text = "";
			loading.SetActive(true);
			// With time 1 the sequence runs ten one-second waits, about ten seconds after loading
			// ends.
			yield return new WaitForSecondsRealtime(time);
			loading.GetComponent<Text>().text = "Caching graphics..";
			yield return new WaitForSecondsRealtime(time);

			loading.GetComponent<Text>().text = "Generating landscapes..";
			yield return new WaitForSecondsRealtime(time);

			loading.GetComponent<Text>().text = "Searching monsters..";
			yield return new WaitForSecondsRealtime(time);

			loading.GetComponent<Text>().text = "Creating levels..";
			yield return new WaitForSecondsRealtime(time);

			loading.GetComponent<Text>().text = "Creating the game mood..";
			yield return new WaitForSecondsRealtime(time);

			loading.GetComponent<Text>().text = "Drinking a coffee..";
			yield return new WaitForSecondsRealtime(time);

			loading.GetComponent<Text>().text = "Almost loaded..";
			yield return new WaitForSecondsRealtime(time);

			loading.GetComponent<Text>().text = "A few moments, please..";
			yield return new WaitForSecondsRealtime(time);

			loading.GetComponent<Text>().text = "Almost done..";
			yield return new WaitForSecondsRealtime(time);

			loading.GetComponent<Text>().text = "";
		}
		else StartCoroutine(CheckIfLoaded(ao));
	}
}
