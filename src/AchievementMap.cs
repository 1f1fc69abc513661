/*
 * A serializable record for each achievement, nested in a ScriptableObject: display text and
 * sprite, per-store IDs, the step count needed to open it, and an open flag.
 */
using System;
using UnityEngine;

public class AchievementMap : ScriptableObject {

	[Serializable]
	public class AchievementEntry {

		public string Name;
		public Sprite localImage;
		public string localName;
		public string localDescription;
		public string localised_Name;
		public string localised_Description;
		public string ID_ios;
		public string ID_android;
		public string ID_amazon;
		public int countOfSteps;
		public bool isOpen;


	}

}   
