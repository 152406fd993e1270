/*
 * Draws an editable single-line text box with Unity's immediate-mode GUI, scaling its size and
 * font from a 1280x720 reference to the current screen. Update recomputes the size and style, and
 * OnGUI draws the box and writes the edited and filtered text back into the text field that
 * getText returns. When dadInfo is set, the box is centered relative to the realPos of a
 * ButtonScriptQuad two levels up the hierarchy, corrected for screens narrower than 16:9.
 * Otherwise position is the top-left corner as a screen fraction.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

[ExecuteInEditMode]
public class TextField : MonoBehaviour {

    string text;

    public Vector2 position;
    public string _default = "Circuit Name";
    public GUIStyle style;
    public int maxStringSize = 17;
    public float size_x_org = 620;
    public float size_y_org = 50;

    public int textSize = 20;

    private float size_x = 620;
    private float size_y = 50;

    public bool dadInfo = false;

    void Awake(){
        text = _default;
    }

    public void SetDefault() {
        text = _default;    
    }


    public void setText(string name) {
        text = name;
        
    }

    void Update() {

        // Example: on a 1920-wide screen, 1920*620/1280 gives a width of 930 pixels.
        size_x = (Screen.width * size_x_org / 1280);
        size_y = (Screen.height * size_y_org / 720);
        style.fontSize = Screen.width * textSize / 1280;
        style.wordWrap = false;
        style.clipping = TextClipping.Clip;
        // Removing newlines keeps the box single-line even when setText supplied them.
        text = text.Replace("\n", string.Empty);

    }

    void OnGUI(){
        if (dadInfo)
        {
            Vector2 trackPos = new Vector2(0, 0);
            ButtonScriptQuad trackScript = transform.parent.parent.GetComponent<ButtonScriptQuad> ();
            trackPos = trackScript.realPos;

            //画面を16：9で統一した倍率
            float expectedAspect = (float)16 / 9;
            float aspect = (float)Screen.width / (float)Screen.height;
            float stdAspect = 1;
            // Only screens narrower than 16:9 shrink the offset; 4:3 gives stdAspect 1.333/1.778 =
            // 0.75.
            if (expectedAspect > aspect)
            {
                stdAspect = aspect / expectedAspect;
            }

            Vector2 pos = trackPos + position * stdAspect;
            pos.x = trackPos.x + position.x * expectedAspect / aspect * stdAspect;


            try
            {
                // pos is a screen fraction with y measured from the bottom, so y is flipped, and
                // subtracting half the size centers the box on pos.
                text = GUI.TextField(new Rect(pos.x * Screen.width-size_x/2, Screen.height - pos.y * Screen.height -size_y/2, size_x, size_y), text, maxStringSize, style);

                //正規表現で入力制限
                text = Regex.Replace(text, "[\" 卐 < > \\\\ / # * + ' \\n ]",string.Empty); 

            }
            catch (Exception ex)
            {
                if (ex is System.ArgumentOutOfRangeException)
                {
                    // On this error the last character is dropped, and an empty text stays empty.
                    int minus = text.Length > 0 ? text.Length - 1 : 0;
                    text = text.Substring(0, minus);
                }
            }
        }
        else
        {
            try
            {
                text = GUI.TextField(new Rect(Screen.width * position.x, Screen.height * position.y, size_x, size_y), text, maxStringSize, style);

                //正規表現で入力制限
                text = Regex.Replace(text, "[\" < > \\\\ / # * + ' \\n ]", string.Empty);
            }
            catch (Exception ex)
            {
                if (ex is System.ArgumentOutOfRangeException)
                {
                    int minus = text.Length > 0 ? text.Length - 1 : 0;
                    text = text.Substring(0, minus);
                }
            }
        }
    }

    public string getText() {
        
        return text;
    }



}
