using UnityEngine;

public class LanguageChanger : MonoBehaviour
{
    public TextMesh tm;
    private Font font;

    public string originalXL = string.Empty;
    public float originalCharacterSize = -1;

    private void Awake()
    {
        if (tm == null)
        {
            tm = GetComponent<TextMesh>();
            tm.fontSize = 0;
            tm.fontStyle = FontStyle.Normal;
        }

        if (originalXL == string.Empty)
        {
            string str = tm.font.name;
            originalXL = str.Substring(str.Length - 2, 2);
            originalCharacterSize = tm.characterSize;
        }

    }

    void Start()
    {
        
        selectFont();
        if (tm == null)
        {
            tm = GetComponent<TextMesh>();
        }

        string original = tm.font.name;

        #if UNITY_ANDROID
        if (originalXL == "XL")
        {
            if(tm.font != font)
            {
                tm.font = font;
                tm.GetComponent<Renderer>().sharedMaterial = font.material;
                tm.characterSize = originalCharacterSize * (60.0f / (float)tm.font.fontSize);
            }
        }
        else
        {
            if (tm.font != font)
            {
                tm.font = font;
                tm.GetComponent<Renderer>().sharedMaterial = font.material;
                tm.characterSize = originalCharacterSize * (24.0f / (float)tm.font.fontSize);
            }
        }
        #elif UNITY_IOS
        if (originalXL == "XL")
        {
            if (tm.font != font)
            {
                tm.font = font;
                tm.GetComponent<Renderer>().sharedMaterial = font.material;
                tm.characterSize = originalCharacterSize * (60.0f / (float)tm.font.fontSize);
            }
        }
        else
        {
            if (tm.font != font)
            {
                tm.font = font;
                tm.GetComponent<Renderer>().sharedMaterial = font.material;
                tm.characterSize = originalCharacterSize * (24.0f / (float)tm.font.fontSize);
            }
        }
        #endif
    }

    void OnEnable()
    {
        Start();
    }

    void selectFont()
    {
        int actualIdiom = LanguageManager.Instance.selectedLanguage;
        switch (actualIdiom)
        {
            case 0:
                font = Resources.Load("Fonts/Esphimere") as Font;
                break;
            case 1:
                font = Resources.Load("Fonts/Esphimere") as Font;
                break;
            case 2:
                font = Resources.Load("Fonts/Esphimere") as Font;
                break;
            case 3:
                font = Resources.Load("Fonts/Esphimere") as Font;
                break;
            case 4:
                font = Resources.Load("Fonts/Esphimere") as Font;
                break;
            case 5:
                font = Resources.Load("Fonts/Esphimere") as Font;
                break;
            case 6:
                font = Resources.Load("Fonts/Japones/JapoFont") as Font;
                break;
            case 7:
                font = Resources.Load("Fonts/Coreano/SeoulNamsanM") as Font;
                break;
            case 8:
                font = Resources.Load("Fonts/Chino/Zao Zi Gong Fang Elegant Bold Figure Super Slim Font-Simplified Chinese") as Font;
                break;
            case 9:
                font = Resources.Load("Fonts/Ruso/Nord Regular") as Font;
                break;
            default:
                break;
        }
    }
}
