/*
 * Animation states for the player's hands, from show and idle through attack and reload to custom.
 */
namespace Models.PlayerItems
{
	public enum HandsAnimationType
	{
		Show,
		Idle,
		Run,
		Attack,
		Reload,
		Custom
	}
}
