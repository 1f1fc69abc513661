/*
 * Shows a "new" marker only while saved progress leaves the given stage and level unopened,
 * checking each time the object is enabled; the 5 and 2 defaults can be set per instance.
 */
using UnityEngine;

public class PlateNew : MonoBehaviour {


    public int stage = 5;
    public int level = 2;

    void OnEnable()
    {
        if (Progress.LoadLevel(stage, level, "open") == 1) gameObject.SetActive(false);
        else gameObject.SetActive(true);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
