/*
 * String constants that name leaderboards and achievements. The seven leaderboard names match the
 * RatingType members one to one, and most of the achievement names match AchievementType members.
 * Because these are const, their values are copied into calling code at compile time, so any
 * change requires rebuilding everything that uses them.
 */
namespace OceanIsHome
{
	public static class GPGSIDs
	{
		public const string leaderboard_best_walker = "LEADERBOARD_BEST_WALKER_ID";

		public const string achievement_earner_fire = "ACHIEVEMENT_EARNER_FIRE_ID";

		public const string leaderboard_best_hunter = "LEADERBOARD_BEST_HUNTER_ID";

		public const string leaderboard_days_on_the_island = "LEADERBOARD_DAYS_ON_THE_ISLAND_ID";

		public const string achievement_workman = "ACHIEVEMENT_WORKMAN_ID";

		public const string achievement_rabbit_lover = "ACHIEVEMENT_RABBIT_LOVER_ID";

		public const string achievement_hunter = "ACHIEVEMENT_HUNTER_ID";

		public const string achievement_professional_hunter = "ACHIEVEMENT_PROFESSIONAL_HUNTER_ID";

		public const string leaderboard_best_driver = "LEADERBOARD_BEST_DRIVER_ID";

		public const string achievement_bowman = "ACHIEVEMENT_BOWMAN_ID";

		public const string leaderboard_skyscraper_owner = "LEADERBOARD_SKYSCRAPER_OWNER_ID";

		public const string achievement_lumberjack = "ACHIEVEMENT_LUMBERJACK_ID";

		public const string achievement_earner_water = "ACHIEVEMENT_EARNER_WATER_ID";

		public const string achievement_richman = "ACHIEVEMENT_RICHMAN_ID";

		public const string leaderboard_best_farmer = "LEADERBOARD_BEST_FARMER_ID";

		public const string achievement_beginner_hunter = "ACHIEVEMENT_BEGINNER_HUNTER_ID";

		public const string leaderboard_best_miner = "LEADERBOARD_BEST_MINER_ID";

		public const string achievement_miner = "ACHIEVEMENT_MINER_ID";
	}
}
