// Stand-in for the Mirror networking library: the host alone; commands and RPCs are plain calls.
using UnityEngine;

namespace Mirror;

public class NetworkConnection
{
    public NetworkIdentity identity;
}

public class NetworkConnectionToClient : NetworkConnection;

public class NetworkIdentity : MonoBehaviour
{
    public NetworkConnectionToClient connectionToClient;
}

public class NetworkBehaviour : MonoBehaviour
{
    public NetworkConnectionToClient connectionToClient => GetComponent<NetworkIdentity>()?.connectionToClient;
    public bool hasAuthority => connectionToClient == NetworkServer.localConnection;
}

public static class NetworkServer
{
    public static bool active;
    public static NetworkConnectionToClient localConnection;

    /// <summary>
    /// Spawn does nothing in this stub, whereas Mirror's NetworkServer.Spawn registers the object
    /// and spawns it on connected clients.
    /// </summary>
    public static void Spawn(GameObject obj)
    {
    }

    public static void Destroy(GameObject obj) => UnityEngine.Object.Destroy(obj);
}

public class NetworkManager : MonoBehaviour
{
    public GameObject playerPrefab;

    public void StartHost()
    {
        NetworkServer.active = true;
        OnServerAddPlayer(NetworkServer.localConnection = new());
    }

    public virtual void OnServerAddPlayer(NetworkConnectionToClient conn)
    {
        conn.identity = Instantiate(playerPrefab, (Transform)null).GetComponent<NetworkIdentity>();
        conn.identity.connectionToClient = conn;
    }

    public virtual void OnServerDisconnect(NetworkConnectionToClient conn)
    {
        Destroy(conn.identity.gameObject);
        conn.identity = null;
    }
}

public class CommandAttribute : Attribute
{
    public bool requiresAuthority;
}

public class ClientRpcAttribute : Attribute;

public class TargetRpcAttribute : Attribute;

public class ServerAttribute : Attribute;

public class ServerCallbackAttribute : Attribute;
