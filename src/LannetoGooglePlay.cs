/// <summary>
/// Holds string identifiers for one bounce leaderboard and six bounce achievements, so callers can
/// name them by constant instead of repeating the literal text.
/// </summary>
public static class LannetoGooglePlay {
    /// <summary>
    /// As const fields, these values are compiled into every calling assembly, so changing one
    /// requires rebuilding those callers.
    /// </summary>
    public const string achievement_20_bounces_in_one_game = "ACHIEVEMENT_20_BOUNCES_ID_PLACEHOLDER";

    public const string achievement_40_bounces_in_one_game = "ACHIEVEMENT_40_BOUNCES_ID_PLACEHOLDER";

    public const string achievement_first_bounce = "ACHIEVEMENT_FIRST_BOUNCE_ID_PLACEHOLDER";

    public const string leaderboard_bounces = "LEADERBOARD_BOUNCES_ID_PLACEHOLDER";

    public const string achievement_60_bounces_in_one_game = "ACHIEVEMENT_60_BOUNCES_ID_PLACEHOLDER";

    public const string achievement_5_bounces_in_one_game = "ACHIEVEMENT_5_BOUNCES_ID_PLACEHOLDER";

    public const string achievement_50_bounces_in_one_game = "ACHIEVEMENT_50_BOUNCES_ID_PLACEHOLDER";
}
