/*
 * Holds a name, an id and a step count that starts at zero.
 */
using UnityEngine;

public class AchievementData {

	public string name;
	public string id;
	public int steps=0;
}
