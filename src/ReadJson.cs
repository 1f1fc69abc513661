/*
 * Loads the levels JSON asset and returns one named field of a level, keyed by its number, as
 * text.
 */
using UnityEngine;
using LitJson;


public class ReadJson : MonoBehaviour
{
    private string file;
    private JsonData itemData;

    void Awake ()
    {
        file = Resources.Load<TextAsset>("levels").text;
        itemData = JsonMapper.ToObject(file);
    }

    public JsonData GetValue(int level, string name)
    {
        return itemData["Levels"][level.ToString()][name].ToString();
    }
}
