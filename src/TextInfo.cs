/// <summary>
/// One row of a language table. LocalizationT fills every field by reflection from the column of the
/// same name, so every field is a string.
/// </summary>
public class TextInfo
{
	public string Key;
	public string Text;
	public string FontStyle;
	public string FontSize;
	public string FontColor;

	public void CopyFrom(TextInfo other)
	{
		Key = other.Key;
		Text = other.Text;
		FontStyle = other.FontStyle;
		FontSize = other.FontSize;
		FontColor = other.FontColor;
	}
}
