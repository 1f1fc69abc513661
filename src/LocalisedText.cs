/*
 * Each frame sets the attached Text's font and string for the current language, fetching the
 * string by ID from LocalisationManager.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class LocalisedText : MonoBehaviour
{
    public string ID = string.Empty;

    private Text textField;

    void Awake()
    {
        textField = gameObject.GetComponent<Text>();
    }

    void Update()
    {
        // Vietnamese switches to the built-in Arial font; every other language uses the manager's
        // default font.
        if (LocalisationManager.CurLang == LocalisationManager.Language.VI)
        {
            gameObject.GetComponent<Text>().font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
        }
        else
        {
            gameObject.GetComponent<Text>().font = LocalisationManager.instance.defaultFont;
        }

        textField.text = LocalisationManager.GetValue(ID);
    }
}
