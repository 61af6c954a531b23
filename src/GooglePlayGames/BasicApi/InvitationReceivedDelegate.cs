/*
 * Signature for a handler given a received multiplayer invitation and whether to accept it
 * automatically.
 */
namespace GooglePlayGames.BasicApi
{
    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}
