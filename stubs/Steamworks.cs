// Stand-in for Steamworks: the lobby is kept in this process and nothing is sent to Steam.
namespace Steamworks
{
    public enum ELobbyType { k_ELobbyTypePublic = 2 }

    public static class SteamMatchmaking
    {
        // The member limit of the last lobby created.
        public static int LobbyMemberLimit { get; private set; }

        public static void CreateLobby(ELobbyType eLobbyType, int cMaxMembers) => LobbyMemberLimit = cMaxMembers;
    }
}
