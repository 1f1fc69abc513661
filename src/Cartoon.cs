/*
 * Runs in a cartoon scene. When a GameManager exists, it makes that scene active and drops the
 * shutter at start; closing starts level 1 with game music.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Cartoon : MonoBehaviour
{
	private void Start()
	{
		if (GameManager.instance != null)
		{
			GameManager.instance.SetActiveScene();
			MenuManager.instance.shutter.Hide(0);
		}
	}

	public void BT_Close()
	{
		GameManager.instance.currentLevel = 1;

		GameManager.instance.StartLevelAfterCartoon();
		SoundManager.instance.PlayMusic("musicGame", true);
		GameManager.instance.SoundClick();
	}
}
