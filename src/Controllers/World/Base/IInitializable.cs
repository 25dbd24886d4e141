/*
 * Contract for components that are set up with the game manager.
 */
namespace Controllers.World.Base
{
	public interface IInitializable
	{
		void Init(GameManager gameManager);
	}
}
