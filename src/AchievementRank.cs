/// <summary>
/// Ranks are ordered lowest to highest, like StarRank. The platinum achievement is the one that
/// counts all the others.
/// </summary>
public enum AchievementRank
{
    silver,
    gold,
    platinum,
}
