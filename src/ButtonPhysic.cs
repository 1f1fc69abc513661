/*
 * Pressure plate that stays pressed while any 2D collider overlaps its trigger, and drives every
 * door of the same colour. Awake gathers the matching doors, the trigger callbacks keep a count of
 * overlapping colliders, and Update turns that count into press and release transitions. The sound
 * plays and the doors change state only on a transition, not on every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ButtonPhysic : MonoBehaviour {

    private Animator ani;

    public BColor colorButton;
    /// <summary>
    /// Number of colliders inside the trigger, so with two objects on the plate it stays pressed
    /// until both leave.
    /// </summary>
    private int countOfObjects;
    private bool pressed;
    private List<DoorPhysic> doors = new List<DoorPhysic>();

    public enum BColor {
        Red,
        Blue,
        Green
    }

    void Awake () {
        ani = gameObject.GetComponent<Animator>();
        // Doors are gathered once, so doors created after Awake are not linked.
        foreach (var r in FindObjectsOfType<DoorPhysic>()) {
            if (r.colorDoor == colorButton) {
                doors.Add(r);
            }
        }
    }

    void OnTriggerEnter2D (Collider2D coll) {
        countOfObjects++;
    }
    void OnTriggerExit2D (Collider2D coll) {
        countOfObjects--;
    }

    void Update () {
        if (countOfObjects > 0) {
            if (!pressed) {
                if (ani.GetInteger("state") == 0) {
                        SoundManager.instance.PlayFX("elevator",SoundManager.SoundFXChannel.Second,false,"sound");
                }
                ani.SetInteger("state",1);
                foreach (var r in doors) {
                    r.ChangeState(true);
                }
            }
            pressed = true;
        }else {
            if (pressed) {
                if (ani.GetInteger("state") == 1) {
                        SoundManager.instance.PlayFX("elevator",SoundManager.SoundFXChannel.Second,false,"sound");
                }
                ani.SetInteger("state",0);
                foreach (var r in doors) {
                    r.ChangeState(false);
                }
            }
            pressed = false;
        }
    }
}
