/*
 * Plain data holding a dialog frame's text, alignment, colour and close behaviour.
 */
using UnityEngine;

public class UIFrameData
{
    public string title;
    public string text;
    public string[] textdata;
    public string buttonText;
    public TextAnchor textAnchor;
    public Color32 color;
    public bool okExit;
}
