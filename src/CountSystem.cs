/*
 * Queues CountObjects created during a frame. On its next Update it passes each name, and each
 * name with a parameter, to Progress.SetCounter, then empties the queue.
 */
using System.Collections.Generic;
using UnityEngine;

public class CountSystem : MonoBehaviour {

	public static CountSystem instance;

	private List<CountObject> counts = new List<CountObject>();

	void Awake()
	{
		if (instance == null) {
			instance = this;
		}
	}

	public void add(CountObject c)
	{
		counts.Add(c);
	}

	void Update () {
		foreach(CountObject countObject in counts)
			checkConditions(countObject);

		clearList();
	}

	private void checkConditions(CountObject c)
	{
		// For name "win" with params 3 and "a", this sets "win", "win_3" and "win_a".
		Progress.SetCounter(c.name);
		foreach(object p in c.param)
			Progress.SetCounter(c.name + "_" + p);
	}

	private void clearList()
	{
		while(counts.Count != 0)
			counts.RemoveAt(0);
	}
}
