/*
 * Advances the hand's animation by raising the animator's state integer by one on each NextState
 * call, for example from 2 to 3.
 */
using UnityEngine;


public class TutorialHand : MonoBehaviour
{

   	public Animator animator;

	// Use this for initialization
	void Start () {
       
	}
    public void NextState()
    {
        animator.SetInteger("state", animator.GetInteger("state")+1);
    }
}
