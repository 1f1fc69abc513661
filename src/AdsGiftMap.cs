/*
 * Declares the serializable gift entry that pairs a name with its reward and no-reward events.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class AdsGiftMap : ScriptableObject
{
    #region nested classes
    
    [Serializable]
	public class AdsGiftEntry
	{
		public string Name;
		public UnityEvent giftEvent;
		public UnityEvent badGiftEvent;
	}
    
    #endregion
}
