/*
 * Leaderboard rating categories, used as the keys of the dictionary passed to
 * IApiService.SaveRatings.
 */
namespace Models
{
	public enum RatingType
	{
		DaysOnTheIsland,
		BestHunter,
		BestMiner,
		BestWalker,
		SkyscraperOwner,
		BestFarmer,
		BestDriver
	}
}
