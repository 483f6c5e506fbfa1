/*
 * Build clears the scene list and shared flags, lays a floor, and makes prefabs (rocket,
 * explosion, trail, gun model and the armed player) under an inactive holder, so they neither
 * update nor collide. Starting the host and then adding one more connection each copy the player
 * prefab. The host's copy is local, and it alone gets the camera. Child and Box are building
 * helpers, and Health reads a player's hit points.
 */
using Mirror;
using UnityEngine;

// The editor's part in code: scene, prefabs, host and a second player
public class Scene
{
    public GameObject local, other;

    public static Scene Build()
    {
        // Only objects in this list are live, so clearing it retires everything from earlier
        // builds; the static flags outlive a build and are reset too.
        Engine.scene.Clear();
        NetworkManagerDM.Players.Clear();
        GameState.GamePaused = PlayerDeath.dead = Input.held = false;
        var assets = new GameObject();
        assets.SetActive(false);
        // A 50×1×50 floor centred at y -0.5 has its top at y 0.
        Box(new GameObject(), new Vector3(50, 1, 50)).transform.position = new Vector3(0, -0.5f, 0);
        var rocket = Child(assets).AddComponent<Rocket>();
        Box(rocket.gameObject, new Vector3(0.3f, 0.3f, 0.3f)).isTrigger = true;
        rocket.ps = Child(rocket.gameObject).AddComponent<ParticleSystem>();
        Child(rocket.gameObject);
        rocket.explosion = Child(assets);
        var player = Child(assets);
        (player.transform.position, player.tag) = (Vector3.up, "Player");
        Box(player, new Vector3(1, 2, 1));
        player.AddComponent<NetworkIdentity>();
        player.AddComponent<PlayerHealth>();
        player.AddComponent<PlayerMovement>();
        var shotgun = player.AddComponent<Shotgun>();
        (shotgun.shotgunModelReference, shotgun.planeDist, shotgun.dmg) = (Child(player), 10f, 4);
        shotgun.shootPosition = shotgun.shotgunModelReference.transform;
        shotgun.trail = Child(assets).AddComponent<TrailRenderer>();
        shotgun.trail.time = 0.2f;
        var launcher = player.AddComponent<RocketLauncher>();
        (launcher.weaponSlot, launcher.rocketLauncherModelReference, launcher.rocketPrefab) = (1, Child(player), rocket.gameObject);
        var gun = player.AddComponent<Test_Gun>();
        (gun.weaponSlot, gun.modelPrefab, gun.localPosition, gun.eulers) = (2, Child(assets), new Vector3(0.3f, 0, 0.5f), new Vector3(0, 90, 0));
        var sound = new GameObject();
        sound.AddComponent<PlayerSoundManager>().hitSound = sound.AddComponent<AudioSource>();
        var manager = new GameObject().AddComponent<NetworkManagerDM>();
        manager.playerPrefab = player;
        manager.StartHost();
        // StartHost already added the local connection, so Players[0] is ours and this one is
        // Players[1].
        manager.OnServerAddPlayer(new NetworkConnectionToClient());
        var s = new Scene { local = NetworkManagerDM.Players[0].identity.gameObject, other = NetworkManagerDM.Players[1].identity.gameObject };
        s.other.transform.position = new Vector3(0, 1, 5);
        var eye = Child(s.local);
        eye.transform.localPosition = new Vector3(0, 0.5f, 0);
        eye.AddComponent<PlayerCamera>().cam = eye.AddComponent<Camera>();
        Engine.Frames(12, true);
        return s;
    }

    public static GameObject Child(GameObject parent) => new GameObject { transform = { parent = parent.transform } };

    public static BoxCollider Box(GameObject g, Vector3 size)
    {
        var box = g.AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    public static int Health(GameObject player) => player.GetComponent<PlayerHealth>().health;
}
