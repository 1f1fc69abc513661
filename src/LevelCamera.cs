/*
 * Enlarges the camera's orthographic size by GameManager's coefCamera at Awake, and only when a
 * GameManager exists.
 */
using UnityEngine;

public class LevelCamera : MonoBehaviour {

    void Awake()
    {
        if(GameManager.instance!=null)
        gameObject.GetComponent<Camera>().orthographicSize += GameManager.instance.coefCamera;
    }
   
	void Update (){

	
	}
}
