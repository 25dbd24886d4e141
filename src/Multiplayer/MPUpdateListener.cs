/*
 * Callback contract for multiplayer updates: a participant's position and rotation arrive as
 * separate floats, animations and actions arrive as int codes, and there are calls for host info
 * and game setup.
 */
namespace Multiplayer
{
	public interface MPUpdateListener
	{
		void UpdateReceived(string participantId, float posX, float posY, float posZ, float rotX, float rotY, float rotZ);

		void AnimationUpdateReceived(string participantId, int animationType);

		void ActionUpdateReceived(string senderId, int actionType, int targetObjectId);

		void HostInfoReceived(string senderId);

		void SetupMultiplayerGame();
	}
}
