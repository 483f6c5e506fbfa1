/*
 * Lists connections in join order, host first; each is added once the base has set its identity
 * and removed before the base destroys its player.
 */
using Mirror;

public class NetworkManagerDM : NetworkManager
{
    public static List<NetworkConnectionToClient> Players = new List<NetworkConnectionToClient>();

    public override void OnServerAddPlayer(NetworkConnectionToClient conn)
    {
        base.OnServerAddPlayer(conn);
        Players.Add(conn);
    }

    public override void OnServerDisconnect(NetworkConnectionToClient conn)
    {
        Players.Remove(conn);
        base.OnServerDisconnect(conn);
    }
}
