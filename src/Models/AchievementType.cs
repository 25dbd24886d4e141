/*
 * Names the achievements a player can earn, followed by a trailing None value.
 */
namespace Models
{
	public enum AchievementType
	{
		Lumberjack,
		Miner,
		BeginnerHunter,
		Hunter,
		ProfessionalHunter,
		Firemage,
		Watermage,
		Workman,
		Bowman,
		Richman,
		RabbitLover,
		None
	}
}
