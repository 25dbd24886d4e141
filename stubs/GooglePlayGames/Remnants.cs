// Stand-in for the Google Play Games plug-in (Invitation, TurnBasedMatch, ResponseStatus, IEvent, EndpointDetails): the types that the plug-in's declarations kept in src/GooglePlayGames name in their signatures; nothing in the game makes or reads them.
namespace GooglePlayGames.BasicApi
{
	public enum ResponseStatus
	{
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}

	public class TurnBasedMatch
	{
	}
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent
	{
		string Id { get; }
		ulong CurrentCount { get; }
	}
}

namespace GooglePlayGames.BasicApi.Nearby
{
	public struct EndpointDetails
	{
		public string Name { get; set; }
	}
}
