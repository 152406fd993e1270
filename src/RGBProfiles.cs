using UnityEngine;
/*
 *
 * Class to manage all the diferent type of color for each prototype or skins
 * 
 */
public class RGBProfiles : MonoBehaviour
{
 
    public Color[] skin1RGBS;
    public Color[] skin2RGBS;
    public Color[] skin3RGBS;
    public Color[] skin5RGBS;
    public Color propulsorColor = Color.white;
    /*
     *
     * Function that returns the color of the rgb selected
     * 
     */
    public Color getRGB(int skin, int rgb)
    {
        Color auxRGB = Color.black;

        switch (skin)
        {
            case 0:
                auxRGB = skin1RGBS[rgb];
                break;
            case 1:
                auxRGB = skin2RGBS[rgb];
                break;
            case 2:
                auxRGB = skin3RGBS[rgb];
                break;
            case 3:
                auxRGB = Color.yellow;
                break;
            case 4:
                auxRGB = skin5RGBS[rgb];
                break;
        }

        return auxRGB;
    }
    
    public Color getPropulsorColor()
    {
        return propulsorColor;
    }
}
