/*
 * Player animation states: idle, walk, run and jump, plus melee, bow and colt attacks.
 */
namespace Models
{
	public enum PlayerAnimationType
	{
		Idle,
		Walk,
		Run,
		MeleeAttack,
		Jump,
		BowAttack,
		ColtAttack
	}
}
