/// <summary>
/// Gives each achievement and leaderboard ID string a named field, so callers use a field rather
/// than a literal; the static class holds no state.
/// </summary>
public static class GPGSIds {
    /// <summary>
    /// Achievement fields cover levels 1 to 5 and leaderboard fields levels 1 to 9. Being const,
    /// these values are copied into calling code at compile time, so changing one needs callers
    /// rebuilt.
    /// </summary>
    public const string achievement_level_3_achive = "ACHIEVEMENT_LEVEL_3_ID";
    public const string leaderboard_level_3 = "LEADERBOARD_LEVEL_3_ID";
    public const string leaderboard_level_2 = "LEADERBOARD_LEVEL_2_ID";
    public const string leaderboard_level_1 = "LEADERBOARD_LEVEL_1_ID";
    public const string leaderboard_level_7 = "LEADERBOARD_LEVEL_7_ID";
    public const string leaderboard_level_6 = "LEADERBOARD_LEVEL_6_ID";
    public const string leaderboard_level_5 = "LEADERBOARD_LEVEL_5_ID";
    public const string leaderboard_level_4 = "LEADERBOARD_LEVEL_4_ID";
    public const string leaderboard_level_9 = "LEADERBOARD_LEVEL_9_ID";
    public const string leaderboard_level_8 = "LEADERBOARD_LEVEL_8_ID";
    public const string achievement_level_1_achive = "ACHIEVEMENT_LEVEL_1_ID";
    public const string achievement_level_5_achive = "ACHIEVEMENT_LEVEL_5_ID";
    public const string achievement_level_4_achive = "ACHIEVEMENT_LEVEL_4_ID";
    public const string achievement_level_2_achive = "ACHIEVEMENT_LEVEL_2_ID";
}
