using UnityEngine;

public class DeadLine : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		Color t = gameObject.GetComponent <SpriteRenderer> ().color;
		t.a = 0f;
		gameObject.GetComponent <SpriteRenderer> ().color = t;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
