/// <summary>A notice a server shows players, such as a maintenance notice.</summary>
public class Notice
{
	public int type;
	public string language;
	public string title;
	public string content;
}
