/// <summary>The login menu's panel.</summary>
public class UILoginMenuControl : UIPanelControl
{
}
