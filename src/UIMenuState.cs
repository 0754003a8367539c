/// <summary>The login screen's state across scene loads.</summary>
public static class UIMenuState
{
	/// <summary>True once the player has logged in this run: the login screen then opens its menu at once.</summary>
	public static bool m_islogin = false;

	/// <summary>The name of the login menu's panel.</summary>
	public static string m_panel_login = "UILoginMenu";
}
