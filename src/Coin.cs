/*
 * Animates a coin image with two tweens that ignore time scale. MoveToPosition waits for delay in
 * real time, then tweens from the parent's origin to moveToPosition over 0.5 s while fading in. It
 * then chains MoveToObject to fly to moveToObject over time and vanish on arrival. Reset puts the
 * coin back at the position captured in Awake and hides it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Coin : MonoBehaviour
{
	public GameObject moveToObject;
	public Vector3 moveToPosition;
	public float time;
	public Vector3 startPosition;
	public float delay;
	public GameObject parentObject;

	private void Awake()
	{
		startPosition = gameObject.transform.position;
	}

	public void Reset()
	{
		gameObject.transform.position = startPosition;
		gameObject.GetComponent<Image>().CrossFadeAlpha(0, 0f, true);
	}

	public void MoveToObject()
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", moveToObject.transform.position, "time", time, "onstart", "OnStartMoveToObject", "easetype", iTween.EaseType.easeInSine, "oncomplete", "OnCompleteMoveToObject", "ignoretimescale", true));
	}

	public void MoveToPosition()
	{
		gameObject.transform.localPosition = Vector3.zero;
		StartCoroutine("cMoveToPosition");
	}

	private IEnumerator cMoveToPosition()
	{
		yield return new WaitForSecondsRealtime(delay);

		// moveToPosition is local to parentObject, and TransformPoint turns it into a world
		// position: (0, 100, 0) under a parent at (200, 300, 0) with unit scale lands at (200,
		// 400, 0).
		iTween.MoveTo(gameObject, iTween.Hash("position", parentObject.transform.TransformPoint(moveToPosition), "time", 0.5f, "oncomplete", "MoveToObject", "onstart", "OnStartMoveToPosition", "ignoretimescale", true));
	}

	private void OnCompleteMoveToObject()
	{
		gameObject.GetComponent<Image>().CrossFadeAlpha(0f, 0f, true);
	}

	/// <summary>
	/// Only the delayed start is stopped; a tween that is already running keeps going.
	/// </summary>
	public void Destroy()
	{
		StopCoroutine("cMoveToPosition");
	}

	private void OnStartMoveToObject()
	{
	}

	private void OnStartMoveToPosition()
	{
		gameObject.GetComponent<Image>().CrossFadeAlpha(1f, 0.2f, true);
	}
}
