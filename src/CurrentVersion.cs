using UnityEngine;
using UnityEngine.UI;

public class CurrentVersion : MonoBehaviour {
    void Awake () {
	    
	}

    // Update is called once per frame
    void Update() {
        Text textComponent = gameObject.GetComponent<Text>();
       
            textComponent.text = "";
        
    }
}
