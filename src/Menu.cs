/*
 * Base for all menus: Show and Hide switch the GameObject on or off and keep onScene in step, and
 * a CanvasGroup is required on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class Menu : MonoBehaviour
{
	public bool onScene;

	public virtual void Show()
	{
		Debug.Log("show:" + transform.name);
		onScene = true;
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		onScene = false;
		gameObject.SetActive(false);
	}
}
