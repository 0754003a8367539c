/// <summary>
/// Wraps string.Format and pairs it with LocalizationT.Get: when args is not null, the looked-up
/// Text is replaced by the formatted result. A missed key is formatted as the text itself.
/// </summary>
public class StringFormat
{
	//内置String.Format方法
	public static string Format(string formatString, params object[] args)
	{
		string result = formatString;
		result =  string.Format(formatString, args);
		return result;
	}
	
	public static TextInfo LocalizationStringFormat(string key, params object[] args)
	{
		TextInfo textInfo = LocalizationT.Instance.Get(key);
		
		if(args != null)
		{
			textInfo.Text = Format(textInfo.Text, args);
		}
		
		return textInfo;
	}
}
