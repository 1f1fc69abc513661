/*
 * Door driven by ButtonPhysic objects of the same colour: ChangeState maps true to Animator state
 * 1 and false to state 0.
 */
using UnityEngine;
using DG.Tweening;

public class DoorPhysic : MonoBehaviour {

    private Animator ani;

    public ButtonPhysic.BColor colorDoor;

	void Awake () {
        ani = gameObject.GetComponent<Animator>();
    }

    public void ChangeState (bool state) {
        if (state) {
            ani.SetInteger("state", 1);
        }else {
            ani.SetInteger("state",0);
        }
    }
}
