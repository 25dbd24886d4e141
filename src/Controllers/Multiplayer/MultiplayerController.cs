/*
 * Multiplayer backend choices and the controller's host and connection states.
 */
using GooglePlayGames.BasicApi.Multiplayer;

namespace Controllers.Multiplayer
{
	public enum MultiplayerType
	{
		None,
		GooglePlayGames,
		Forge
	}

	public enum MultiplayerControllerState
	{
		Default,
		Host,
		Connected,
		Disconnected,
	}
}
