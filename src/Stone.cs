/*
 * Gives a stone a random look and a tap sound. Integer Random.Range(0, 7) picks animator state 0
 * to 6 in Awake, and again on each enable when no Universe exists; taps play a sound only while
 * Universe allows taps.
 */
using UnityEngine;

public class Stone : MonoBehaviour {
    public Animator animator;
    [Range(0,7)]
    public int colour;
    // Use this for initialization
    void Awake () {
        animator.SetInteger("state", Random.Range(0,7));
    }
    void OnEnable()
    {
        if (Universe.instance == null)
        {
            animator.SetInteger("state", Random.Range(0, 7));
        }
    }
    void OnValidate()
    {
    }
    void OnMouseDown()
    {
        if (Universe.instance != null)
        {

            if (Universe.instance.canTap)
            {
                SoundManager.instance.PlayFX("tapByOther", SoundManager.SoundFXChannel.First);
            }
        }
    }
}
