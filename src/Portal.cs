/*
 * Teleports objects that enter this trigger to the position of nextPortal. Monster, Monocle,
 * Junior and Jenny objects each carry an isTeleporting flag. The portal plays its sound, moves the
 * object, sets the flag and clears it again after 0.5 seconds. While the flag is set, every portal
 * ignores the object, so landing inside another portal's trigger does not send it straight on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Portal : MonoBehaviour
{
    public GameObject nextPortal;
    // Use this for initialization
    void Start()
    {
    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        DoTeleport(coll);
    }
    /// <summary>
    /// Each of the four component types is checked on its own with the same steps.
    /// </summary>
    void DoTeleport(Collider2D coll)
    {
        if (coll.gameObject.GetComponent<Monster>())
        {
            if (!coll.gameObject.GetComponent<Monster>().isTeleporting)
            {
                SoundManager.instance.PlayFX("portal", SoundManager.SoundFXChannel.First);

                coll.transform.position = nextPortal.transform.position;
                coll.gameObject.GetComponent<Monster>().isTeleporting = true;
                StartCoroutine(CancelTeleporting(coll));
            }
        }
        if (coll.gameObject.GetComponent<Monocle>())
        {
            if (!coll.gameObject.GetComponent<Monocle>().isTeleporting)
            {
                SoundManager.instance.PlayFX("portal", SoundManager.SoundFXChannel.First);

                coll.transform.position = nextPortal.transform.position;
                coll.gameObject.GetComponent<Monocle>().isTeleporting = true;
                StartCoroutine(CancelTeleporting(coll));
            }
        }
        if (coll.gameObject.GetComponent<Junior>())
        {
            if (!coll.gameObject.GetComponent<Junior>().isTeleporting)
            {
                SoundManager.instance.PlayFX("portal", SoundManager.SoundFXChannel.First);

                coll.transform.position = nextPortal.transform.position;
                coll.gameObject.GetComponent<Junior>().isTeleporting = true;
                StartCoroutine(CancelTeleporting(coll));
            }
        }
        if (coll.gameObject.GetComponent<Jenny>())
        {
            if (!coll.gameObject.GetComponent<Jenny>().isTeleporting)
            {
                SoundManager.instance.PlayFX("portal", SoundManager.SoundFXChannel.First);

                coll.transform.position = nextPortal.transform.position;
                coll.gameObject.GetComponent<Jenny>().isTeleporting = true;
                StartCoroutine(CancelTeleporting(coll));
            }
        }

    }
    /// <summary>
    /// The collider passed in is the one moved earlier, and the half-second wait runs on scaled
    /// time.
    /// </summary>
    IEnumerator CancelTeleporting(Collider2D coll)
    {
        yield return new WaitForSeconds(0.5f);
        // A collider destroyed during the wait compares equal to null in Unity, so the coroutine
        // ends before touching it.
        if (coll == null) yield break;
        if (coll.gameObject.GetComponent<Monster>())
        {
          
                coll.gameObject.GetComponent<Monster>().isTeleporting = false;
            
        }
        if (coll.gameObject.GetComponent<Monocle>())
        {
           
                coll.gameObject.GetComponent<Monocle>().isTeleporting = false;
            
        }
        if (coll.gameObject.GetComponent<Junior>())
        {
           
                coll.gameObject.GetComponent<Junior>().isTeleporting = false;
            
        }
        if (coll.gameObject.GetComponent<Jenny>())
        {
           
                coll.gameObject.GetComponent<Jenny>().isTeleporting = false;
            
        }
    }
}
