/// <summary>The game's announcement (affiche): shown once the player has a name, when the server has one.</summary>
public static class UIAfficeMenu
{
	/// <summary>The notice type of an announcement.</summary>
	public const int AfficheType = 1;

	/// <summary>Opens the notice with the announcement in the player's language, if the last notices asked hold one.</summary>
	public static void CheckNotice()
	{
		Notice notice;
		if (UIhttpTools.GetServerNotice(AfficheType, LocalizationT.Instance.GetLanguageType(), out notice))
		{
			UIGamePublicControl.Instance.NoticeOpen();
			UIGamePublicControl.Instance.SetNoticeData(notice.title, notice.content, false);
		}
	}
}
