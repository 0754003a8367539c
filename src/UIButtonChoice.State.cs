/// <summary>
/// The other half of UIButtonChoice: the names of its two states (the values of select).
/// </summary>
public partial class UIButtonChoice
{
    public static class State
    {
        public const int Select = 0;
        public const int UnSelect = 1;
    }
}
