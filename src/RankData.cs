/// <summary>
/// Plain string records for a player's game, kill and win counts and for ranking rows.
/// </summary>
public struct PlayerRankData
{
    public string gameCount;
    public string killCount;
    public string winCount;
}

public struct RankData
{
    public string rank;
    public string name;
    public string num;
}
