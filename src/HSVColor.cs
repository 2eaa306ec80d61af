/*
 * Keeps a colour as hue, saturation and value fields, converting to and from Unity's RGB Color
 * with its built-in helpers.
 */
using UnityEngine;

public class HsvColor
{
    public float H;
    public float S;
    public float V;


    public HsvColor()
    {
    }
    public HsvColor(Color clr)
    {
        SetColor(clr);
    }


    public Color GetColor()
    {
        return Color.HSVToRGB(H, S, V);
    }
    public void SetColor(Color clr)
    {
        Color.RGBToHSV(clr,out H,out S,out V);
    }
}
