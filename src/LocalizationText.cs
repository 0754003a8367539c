/*
 * Applies localized text to a Unity UI Text component. The key is looked up through LocalizationT,
 * or looked up and formatted through StringFormat when arguments are given. The resulting TextInfo
 * then sets the component's font, size, string and color. Both public overloads return early for a
 * null component or a null or empty key; the private overload does all the styling.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LocalizationText
{
	public static void SetText(Text text,  string key)
	{
		if( null==text || key==null || key.Equals(string.Empty) ) 
			return;
		TextInfo info = LocalizationT.Instance.Get(key);
		SetText(text,  info);
	}
	
	public static void SetText( Text text,  string key,  params object[] args)
	{
		if( null==text || key==null || key.Equals(string.Empty) ) 
			return;
		TextInfo info = StringFormat.LocalizationStringFormat(key, args);
		SetText(text,  info);
	}
	
	
	
	private static void SetText(Text text,  TextInfo info)
	{
		// Missing FontStyle and FontSize are written back into the info as "SUIGENER" and "36".
		// The font is loaded from Resources/Font/<FontStyle>, and a size that does not parse falls
		// back to 36.
		if(string.IsNullOrEmpty(info.FontStyle))
		{
			info.FontStyle = "SUIGENER";
		}
		
		if(string.IsNullOrEmpty(info.FontSize))
		{
			info.FontSize = "36";
		}
		
		Font font = Resources.Load("Font/" + info.FontStyle) as Font;
				
		text.font = font;
		int fontSize = 0;
		if(!int.TryParse(info.FontSize, out fontSize))
		{
            Debug.LogError("1111111111111 " + info.Key);
			text.fontSize = 36;
		}
		else
		{
			text.fontSize = fontSize;
		}
        text.text = info.Text;

		// FontColor must be four comma-separated bytes, e.g. "255,0,0,255" gives opaque red. Any
		// other part count gives white, and a part outside 0–255 makes Byte.Parse throw.
		char[] separator = new char[]{','};
		if(string.IsNullOrEmpty(info.FontColor))
		{
			text.color = Color.white;			
		}
		else
		{
			string[] colorValue = info.FontColor.Split(separator);
			if(colorValue.Length == 4)
			{
				text.color = new Color32(Byte.Parse(colorValue[0]),Byte.Parse(colorValue[1]),Byte.Parse(colorValue[2]),Byte.Parse(colorValue[3]));
			}
			else
			{
				text.color = Color.white;
			}
		}
	}
}
