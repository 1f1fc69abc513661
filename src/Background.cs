/*
 * Keeps one background per stage active through a static instance set in Awake, which starts on
 * index 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class Background : MonoBehaviour
{
	public static Background instance;

	public List<GameObject> backgrounds = new List<GameObject>();

	private void Awake()
	{
		instance = this;
		Set(0);
	}

	public static void Set(int stage)
	{
		foreach (var t in instance.backgrounds)
		{
			t.SetActive(false);
		}

		// An out-of-range stage throws from the list indexer after every background has already
		// been hidden.
		instance.backgrounds[stage].SetActive(true);
	}

	private void Update()
	{
	}
}
