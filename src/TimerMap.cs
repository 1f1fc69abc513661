/*
 * Asset listing notification timings. Each entry has an amount, a unit, literal texts and
 * localisation IDs.
 */
using UnityEngine;

public class TimerMap: ScriptableObject
{
	
	[System.Serializable]
	public class TimerEntry
	{
		public enum Unit { Hour, Day, Week, Second };

		/// <summary>
		/// With the default Second unit, time is taken as a raw number of seconds.
		/// </summary>
		public Unit unit = Unit.Second;

		public int time;
		public string title;
		public string descriptions;

		
		public string title_ID_localised;
		public string descriptions_ID_localised;

	}


}
