/*
 * Shows the current language code, such as EN or ZH_CN, on the attached Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class LocalisationButton : MonoBehaviour {

    private Text textField;

    void Awake()
    {
        textField = gameObject.GetComponent<Text>();
    }

	void Update ()
    {
        textField.text = LocalisationManager.CurLang.ToString();  
	}
}
