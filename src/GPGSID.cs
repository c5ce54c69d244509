/// <summary>
/// Gathers string identifiers for five achievements and two leaderboards in one static class; as
/// const fields, their values are compiled into each assembly that uses them.
/// </summary>
public static class GPGSID
{
	public const string achievement_game1 = "ACHIEVEMENT_ID_GAME1";
	public const string achievement_game2 = "ACHIEVEMENT_ID_GAME2";
	public const string achievement_game3 = "ACHIEVEMENT_ID_GAME3";
	public const string achievement_game4 = "ACHIEVEMENT_ID_GAME4";
	public const string achievement_game5 = "ACHIEVEMENT_ID_GAME5";

	public const string leaderboard_levels = "LEADERBOARD_ID_LEVELS";
	public const string leaderboard_coins = "LEADERBOARD_ID_COINS";
}
