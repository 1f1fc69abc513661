/*
 * Fades out every listed sprite once Universe records the first tap, and the done flag makes this
 * start only once. Remove lowers each SpriteRenderer's alpha by 0.1, waits 0.05 seconds and starts
 * itself again, for ten steps; a sprite starting at alpha 1 reaches 0 after about half a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour {
    private bool done;
    public List<GameObject> sprites = new List<GameObject>();
    private int countOfSteps = 10;

    void Start () {

    }

    void Update()
    {
        if (!done && Universe.instance.firstTap)
        {
            done = true;
            StartCoroutine(Remove());
        }
    }

    IEnumerator Remove()
    {
        if (countOfSteps != 0)
        {
            countOfSteps--;
            foreach (GameObject sprite in sprites)
            {
                Color color = sprite.GetComponent<SpriteRenderer>().color;
                color.a = color.a - 0.1f;
                sprite.GetComponent<SpriteRenderer>().color = color;
            }
            yield return new WaitForSeconds(0.05f);
            StartCoroutine(Remove());
        }
    }

    void OnDestroy()
    {
        StopCoroutine("Remove");
    }
}
