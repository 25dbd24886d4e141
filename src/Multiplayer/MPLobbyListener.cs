/*
 * Callback contract that lets the multiplayer layer show a lobby status message and hide the
 * lobby.
 */
namespace Multiplayer
{
	public interface MPLobbyListener
	{
		void SetLobbyStatusMessage(string message);

		void HideLobby();
	}
}
