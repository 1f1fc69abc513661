/*
 * Animates a set of Coin objects that fly out from this object toward moveToObject. Awake stores
 * each coin's layout position and this object as its parent, then Reset arms the first
 * countOfCoins coins at this object's position with staggered delays and disables the rest.
 * ManualStart waits delay seconds of real time, sets every active coin moving and plays a sound
 * that depends on countOfCoins. Destroy stops that wait and tears down the active coins.
 * countOfCoins is 0 after Awake, so it must be set and Reset called again before any coin is
 * active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinsAnimation : MonoBehaviour
{
    public List<GameObject> coins = new List<GameObject>();

    public GameObject moveToObject;
    public int countOfCoins;
    public float delay;
    public float time = 1f;
    void Awake()
    {
        // With countOfCoins at 0, the Reset call below disables every coin.
        countOfCoins = 0;
        for(int i = 0; i < coins.Count; i++)
        {
            // Taken before Reset moves the coins, so this is the position each coin had in the
            // layout, not the spawn point.
            coins[i].GetComponent<Coin>().moveToPosition = coins[i].transform.localPosition;
            coins[i].GetComponent<Coin>().parentObject = gameObject;
        }
        Reset();
    }

    public void Reset()
    {
        // d grows by 0.03 before each assignment, so the first coin waits 0.03 s, the second 0.06
        // s and the fifth 0.15 s, which staggers the flight.
        float d = 0;
        float t = time;
        for(int i = 0; i < coins.Count; i++)
        {
            // Every coin is reset, including those that are then disabled.
            coins[i].GetComponent<Coin>().Reset();
            if(i < countOfCoins)
            {
                coins[i].SetActive(true);
                d += 0.03f;
                coins[i].GetComponent<Coin>().delay = d;
                coins[i].GetComponent<Coin>().time = t;
                coins[i].GetComponent<Coin>().moveToObject = moveToObject;
                // Active coins start at this object's world position. If countOfCoins is larger
                // than the list, all coins are used.
                coins[i].transform.position = transform.position;
            }
            else
            {
                coins[i].SetActive(false);
            }
        }
    }

    IEnumerator c_ManualStart()
    {
        // The wait uses real time, so it still ends while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(delay);

        foreach (GameObject coin in coins)
        {
            if (coin.activeSelf)
            {
                coin.GetComponent<Coin>().MoveToPosition();
            }
        }
        // Sound tiers: 1 to 4 coins play candy_1, 5 to 9 play candy_2 and exactly 10 plays
        // candy_3. For example, 7 gives candy_2. A count of 0 or one above 10 plays nothing.
        if (countOfCoins < 5 && countOfCoins != 0)
        {
            SoundManager.instance.PlayFX("candy_1", SoundManager.SoundFXChannel.First, false, "sound");
        }
        else if (countOfCoins >= 5 && countOfCoins < 10)
        {
            SoundManager.instance.PlayFX("candy_2", SoundManager.SoundFXChannel.First, false, "sound");
        }
        else if (countOfCoins == 10)
        {
            SoundManager.instance.PlayFX("candy_3", SoundManager.SoundFXChannel.First, false, "sound");
        }
    }

    public void ManualStart()
    {
        // The coroutine is started by name so that StopCoroutine with the same string in Destroy
        // can stop it.
        StartCoroutine("c_ManualStart");
    }

    public void Destroy()
    {
        StopCoroutine("c_ManualStart");
        foreach(GameObject c in coins)
        {
            if(c.activeSelf)
            {
                c.GetComponent<Coin>().Destroy();
            }
        }
        // With no arguments, iTween.Stop halts every tween in the scene, not only the coin tweens.
        iTween.Stop();
    }

    void Update()
    {

    }
}
