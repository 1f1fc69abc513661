/*
 * Holds the game's current language and looks up localised strings for it in a JSON text asset.
 * Awake loads and parses the asset and then sets the starting language. The language, the parsed
 * data and the lookup are static, but saving goes through the instance, so SetLanguage needs an
 * awake LocalisationManager. The chosen code is kept in PlayerPrefs under "lang". Other scripts
 * read CurLang and GetValue every frame, so a language change appears on the next frame without
 * any refresh call.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class LocalisationManager : MonoBehaviour
{
    public enum Language
    {
        EN, FR, IT, DE, ES, RU, VI, TR, PT, ZH_CN, JA, KO
    }

    /// <summary>
    /// Starting value before Awake runs; DetectLanguage replaces it.
    /// </summary>
    private static Language curLang = Language.RU;
    private static string file;
    private static JsonData itemData;

    public Font defaultFont;

    public static LocalisationManager instance;

    void Awake()
    {
        instance = this;

        LoadJSON();

        DetectLanguage();
    }

    private static void LoadJSON()
    {
        // Loads the localisation TextAsset from a Resources folder and parses it with LitJson into
        // a tree keyed by name.
        file = Resources.Load<TextAsset>("localisation").text;
        itemData = JsonMapper.ToObject(file);
    }

    public static string GetValue(string name)
    {
        // The lookup path is Localisation, then the string key, then the enum name of the
        // language; for example GetValue("play") in FR reads Localisation.play.FR.
        return (itemData["Localisation"][name][curLang.ToString()]).ToString();
    }



    public static Language CurLang
    {
        get { return curLang; }
        set
        {
            curLang = value;
        }
    }

    private void DetectLanguage()
    {
        PlayerPrefs.SetString("lang", "ZH_CN");

        // An empty stored value means no saved choice, so the system language is mapped to a
        // supported code and saved; otherwise the stored code is applied.
        if (PlayerPrefs.GetString("lang") == string.Empty)
        {
            // Russian, Ukrainian and Belarusian all map to RU, and the three Chinese variants map
            // to ZH_CN; any language not listed falls back to EN.
            if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian)
                curLang = Language.RU;
            else if (Application.systemLanguage == SystemLanguage.Spanish)
                curLang = Language.ES;
            else if (Application.systemLanguage == SystemLanguage.Portuguese)
                curLang = Language.PT;
            else if (Application.systemLanguage == SystemLanguage.German)
                curLang = Language.DE;
            else if (Application.systemLanguage == SystemLanguage.Italian)
                curLang = Language.IT;
            else if (Application.systemLanguage == SystemLanguage.French)
                curLang = Language.FR;
            else if (Application.systemLanguage == SystemLanguage.Korean)
                curLang = Language.KO;
            else if (Application.systemLanguage == SystemLanguage.Vietnamese)
                curLang = Language.VI;
            else if (Application.systemLanguage == SystemLanguage.Turkish)
                curLang = Language.TR;
            else if (Application.systemLanguage == SystemLanguage.Chinese ||
                Application.systemLanguage == SystemLanguage.ChineseSimplified ||
                Application.systemLanguage == SystemLanguage.ChineseTraditional)
                curLang = Language.ZH_CN;
            else if (Application.systemLanguage == SystemLanguage.Japanese)
                curLang = Language.JA;
            else
                curLang = Language.EN;
            
            // Goes through instance, which Awake has set before this call.
            instance.SaveLanguage();
         }
        else
        {
            SetLanguage(PlayerPrefs.GetString("lang"));
        }
    }

    void SaveLanguage()
    {
        PlayerPrefs.SetString("lang", curLang.ToString());
    }

    public static void SetLanguage(string ln)
    {
        // Matching is exact and case-sensitive, and any string not listed here becomes EN; for
        // example "de" selects EN. The result is saved every time.
        if (ln == "DE")
            curLang = Language.DE;
        else if (ln == "ES")
            curLang = Language.ES;
        else if (ln == "FR")
            curLang = Language.FR;
        else if (ln == "RU")
            curLang = Language.RU;
        else if (ln == "IT")
            curLang = Language.IT;
        else if (ln == "PT")
            curLang = Language.PT;
        else if (ln == "ZH_CN")
            curLang = Language.ZH_CN;
        else if (ln == "JA")
            curLang = Language.JA;
        else if (ln == "KO")
            curLang = Language.KO;
        else
            curLang = Language.EN;
        instance.SaveLanguage();
    }

    public static void NextLangugage()
    {
        // Steps forward through the fixed cycle EN, DE, ES, FR, RU, IT, PT, ZH_CN, JA, KO and back
        // to EN, saving through SetLanguage.
        if (curLang.ToString() == "EN")
            SetLanguage("DE");
        else if (curLang.ToString() == "DE")
            SetLanguage("ES");
        else if (curLang.ToString() == "ES")
            SetLanguage("FR");
        else if (curLang.ToString() == "FR")
            SetLanguage("RU");
        else if (curLang.ToString() == "RU")
            SetLanguage("IT");
        else if (curLang.ToString() == "IT")
            SetLanguage("PT");
        else if (curLang.ToString() == "PT")
            SetLanguage("ZH_CN");
        else if (curLang.ToString() == "ZH_CN")
            SetLanguage("JA");
        else if (curLang.ToString() == "JA")
            SetLanguage("KO");
        else if (curLang.ToString() == "KO")
            SetLanguage("EN");
    }

    public static void PrevLangugage()
    {
        // Walks the same cycle backwards, from EN to KO.
        if (curLang.ToString() == "EN")
            SetLanguage("KO");
        else if (curLang.ToString() == "KO")
            SetLanguage("JA");
        else if (curLang.ToString() == "JA")
            SetLanguage("ZH_CN");
        else if (curLang.ToString() == "ZH_CN")
            SetLanguage("PT");
        else if (curLang.ToString() == "PT")
            SetLanguage("IT");
        else if (curLang.ToString() == "IT")
            SetLanguage("RU");
        else if (curLang.ToString() == "RU")
            SetLanguage("FR");
        else if (curLang.ToString() == "FR")
            SetLanguage("ES");
        else if (curLang.ToString() == "ES")
            SetLanguage("DE");
        else if (curLang.ToString() == "DE")
            SetLanguage("EN");
    }

    void UpdateTexts()
    {

    }
}
