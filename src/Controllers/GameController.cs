/*
 * Lists the game's loading stages and the reasons a level gets loaded.
 */
namespace Controllers
{
	public enum GameState
	{
		CoreScene,
		MainMenu,
		IntroScene,
		LevelWasLoaded,
		LevelResourcesLoaded,
		LevelInitialized
	}

	public enum LoadManagerState
	{
		CreatingNewGame,
		LoadingGame,
		Travel,
	}
}
