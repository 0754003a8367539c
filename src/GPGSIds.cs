/// <summary>
/// Holds one leaderboard identifier as a compile-time string constant.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_test1 = "YOUR_LEADERBOARD_ID";
}
