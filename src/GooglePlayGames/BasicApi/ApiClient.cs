/*
 * Handler type for an incoming multiplayer invitation, with a flag for whether to accept it
 * automatically.
 */
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Quests;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames.BasicApi
{
    public delegate void InvitationReceivedDelegate(Invitation invitation,
                                            bool shouldAutoAccept);
}
