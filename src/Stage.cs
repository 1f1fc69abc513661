/*
 * Plain holder of one stage's UI references, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stage : MonoBehaviour
{
    public Text Header;
    public Text countOfStars;
    public GameObject plateStars;
    public GameObject locker;
    public GameObject comingSoon;
    public GameObject comics;
    public GameObject buttonShop;

}
