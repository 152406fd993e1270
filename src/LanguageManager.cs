/*
 * Loads every translation table at startup and serves sentences by index in the selected language.
 * Awake registers the component as a persistent singleton, reads ten XML resources into
 * per-language lists and picks the language from the saved "idioma" preference or the system
 * language. getText indexes the selected list, and the translate methods map fixed English strings
 * to sentence indices through it. switchLanguage saves the choice and restarts the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System;

public class LanguageManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so Instance returns null until a LanguageManager has woken, and a later Awake
    /// replaces it.
    /// </summary>
    private static LanguageManager _instance;

    public List<string> english = new List<string>();
    public List<string> spanish = new List<string>();
    public List<string> french = new List<string>();
    public List<string> german = new List<string>();
    public List<string> italian = new List<string>();
    public List<string> portuguese = new List<string>();
    public List<string> japanese = new List<string>();
    public List<string> korean = new List<string>();
    public List<string> chinese = new List<string>();
    public List<string> russian = new List<string>();

    /// <summary>
    /// Index 0–9 into the lists in the order english, spanish, french, german, italian, portuguese,
    /// japanese, korean, chinese, russian; the XML languageNum and getText use the same numbering.
    /// </summary>
    public int selectedLanguage;

    /// <summary>
    /// True only after all ten files have loaded in Awake; read through getLoaded.
    /// </summary>
    private bool loaded = false;

    //Instance
    public static LanguageManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public bool getLoaded()
    {
        return loaded;
    }
    
    void Awake()
    {
        _instance = GetComponent<LanguageManager>();
        // name change for easier identification
        transform.name = "(Singleton)" + transform.name;
        // Keeps the manager and its loaded lists across scene loads, including the restart done by
        // switchLanguage.
        DontDestroyOnLoad(this);

        loaded = false;

        //load the xml
        loadLanguagesXML("English");
        loadLanguagesXML("Spanish");
        loadLanguagesXML("French");
        loadLanguagesXML("German");
        loadLanguagesXML("Italian");
        loadLanguagesXML("Portuguese-Brazilian");
        loadLanguagesXML("Japanese");
        loadLanguagesXML("Korean");
        loadLanguagesXML("Chinese");
        loadLanguagesXML("Russian");
        loaded = true;
        // -1 means no saved choice. The system language then picks the index, with all three
        // Chinese variants sharing 8 and any unlisted language falling back to English (0).
        int i = PlayerPrefs.GetInt("idioma",-1);
        if ( i == -1) {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.English:
                    selectedLanguage = 0;
                    break;
                case SystemLanguage.Spanish:
                    selectedLanguage = 1;
                    break;
                case SystemLanguage.French:
                    selectedLanguage = 2;
                    break;
                case SystemLanguage.German:
                    selectedLanguage = 3;
                    break;
                case SystemLanguage.Italian:
                    selectedLanguage = 4;
                    break;
                case SystemLanguage.Portuguese:
                    selectedLanguage = 5;
                    break;
                case SystemLanguage.Japanese:
                    selectedLanguage = 6;
                    break;
                case SystemLanguage.Korean:
                    selectedLanguage = 7;
                    break;
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                case SystemLanguage.Chinese:
                    selectedLanguage = 8;
                    break;
                case SystemLanguage.Russian:
                    selectedLanguage = 9;
                    break;
                default:
                    selectedLanguage = 0;
                    break;
            }

        }
        else
        {
            this.selectedLanguage = i;
        }
        
    }

    void Update()
    {
        
    }

    private void loadLanguagesXML(string languageName)
    {
        string path = "XML/" + languageName;
        TextAsset textAsset = Resources.Load (path) as TextAsset;

        string xmlString = textAsset.ToString ();
        XmlDocument doc = new XmlDocument ();
        // A null resolver stops the parser from fetching external entities or DTDs that the text
        // refers to.
        doc.XmlResolver = null;
        doc.Load (new StringReader (xmlString));

        string languageXpath = "//languages";
        XmlNodeList languages = doc.SelectNodes (languageXpath);

        // Only the direct children of the first <languages> element are read.
        languages = languages[0].ChildNodes;

        foreach (XmlNode language in languages)
        {
            if (language.Name == "sentence")
            {
                // languageNum picks the list and the text is appended to it. Its index is
                // therefore its position among that language's sentences across all files in load
                // order, and getText uses this position rather than sentenceNum.
                int languageNum = Convert.ToInt32(language.Attributes.GetNamedItem ("languageNum").Value);
                int sentenceNum = Convert.ToInt32(language.Attributes.GetNamedItem ("sentenceNum").Value);
                string text = language.Attributes.GetNamedItem ("text").Value;

                // A languageNum outside 0–9 drops the sentence.
                switch (languageNum)
                {
                    case 0:
                        english.Add(text);
                        break;
                    case 1:
                        spanish.Add (text);
                        break;
                    case 2:
                        french.Add (text);
                        break;
                    case 3:
                        german.Add (text);
                        break;
                    case 4:
                        italian.Add (text);
                        break;
                    case 5:
                        portuguese.Add (text);
                        break;
                    case 6:
                        japanese.Add (text);
                        break;
                    case 7:
                        korean.Add (text);
                        break;
                    case 8:
                        chinese.Add (text);
                        break;
                    case 9:
                        russian.Add (text);
                        break;

                }
            }
        }
    }

    public string getText(int sentenceNum){
		string text = string.Empty;
		// Returns an empty string when selectedLanguage is outside 0–9; an index past the list's
		// end throws ArgumentOutOfRangeException.
		switch (this.selectedLanguage) {
		case 0:
			text = this.english [sentenceNum];
			break;
		case 1:
			text = this.spanish [sentenceNum];
			break;
		case 2:
			text = this.french [sentenceNum];
			break;
		case 3:
			text = this.german [sentenceNum];
			break;
		case 4:
			text = this.italian [sentenceNum];
			break;
		case 5:
			text = this.portuguese [sentenceNum];
			break;
		case 6:
			text = this.japanese [sentenceNum];
			break;
		case 7:
			text = this.korean [sentenceNum];
			break;
		case 8:
			text = this.chinese [sentenceNum];
			break;
		case 9:
			text = this.russian [sentenceNum];
			break;
		}
		return text;
	}

    public string translateGameMode(string gM)
    {
        string trad = string.Empty;
        // Maps fixed English mode names to sentence indices, so "GHOST VS" reads sentence 69 in
        // the selected language; any other name gives an empty string.
        if (gM == "SINGLE RACE")
        {
            trad = getText(59);
        }
        else if (gM == "SURVIVAL TIME")
        {
            trad = getText(66);
        }
        else if (gM == "GHOST VS")
        {
            trad = getText(69);
        }
        else if (gM == "SURVIVAL RACE")
        {
            trad = getText(71);
        }
        return trad; 
    }

    public string translateEnvironment(string gM)
    {
        string trad = string.Empty;
        // VECTOR AREA is returned in English for every language; unlisted names give an empty
        // string.
        if (gM == "MYSTIC ASTEROID")
        {
            trad = getText(235);
        }
        else if (gM == "SPACE BASE")
        {
            trad = getText(237);
        }
        else if(gM == "NEBULA")
        {
            trad = getText(236);
        }
        else if (gM == "VECTOR AREA")
        {
            trad = "VECTOR AREA";
        }
        return trad;
    }

    public string translateTutorial(string gM)
    {
        string trad = string.Empty;
        // The whole tutorial text must match, line breaks included; any difference in spacing or
        // case returns an empty string.
        if (gM == "Be careful!\nYou should use\nthe brake")
        {
            trad = getText(243);
        }
        else if (gM == "Here comes a jump!\nUse controls & tilt\nto balance the ship in the air")
        {
            trad = getText(244);
        }
        else if (gM == "\nDrive through turbo zones to go faster\n")
        {
            trad = getText(245);
        }
        
        return trad;
    }

    public void switchLanguage(int num)
    {
        // The choice is saved so that the next Awake uses it instead of the system language, and
        // then the scene is restarted.
        selectedLanguage = num;
        PlayerPrefs.SetInt("idioma",num);
        SceneManager.Instance.restartScene();
    }
}
