/*
 * Component holding only the public integer countOfPop, with no logic.
 */
using UnityEngine;

public class CountOfPops : MonoBehaviour {

	public int countOfPop;
}
