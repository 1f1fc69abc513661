/*
 * Describes one counter event. Creating one queues a copy with CountSystem if an instance exists;
 * otherwise it is dropped.
 */
using UnityEngine;

public struct CountObject {
	// count object
	
	public string name;
	public object[] param;

	// new count object(name_param1_param2_param3...paramn).
	public CountObject(string name, params object[] param)
	{
		this.name = name;
		this.param = param;

		if (CountSystem.instance != null)
			CountSystem.instance.GetComponent<CountSystem>().add(this);
	}
}
