/*
 * A weapon that, when fired, asks the server to spawn a rocket at the local camera's position and
 * rotation, with the firing connection recorded as its owner. Equip and unequip show or hide the
 * launcher model.
 */
using Mirror;
using UnityEngine;

public class RocketLauncher : Weapon
{
    public GameObject rocketLauncherModelReference;
    public GameObject rocketPrefab;

    public override float WeaponCooldown => 0.5f;

    public override void WeaponNotAuthorized()
    {
        base.WeaponNotAuthorized();
        Destroy(rocketLauncherModelReference);
    }


    public override void EQUIP()
    {
        base.EQUIP();
        rocketLauncherModelReference.SetActive(true);
    }

    public override void UNEQUIP()
    {
        base.UNEQUIP();
        rocketLauncherModelReference.SetActive(false);
    }
    public override void FIRE1()
    {

        base.FIRE1();
        //Shoot projectile out ---- projectile has backwards force smash on the hit
        CMD_RocketSpawn(PlayerCamera.inst.gameObject.transform.position, Quaternion.Euler(PlayerCamera.inst.cam.transform.eulerAngles), connectionToClient);

    }

    [Command]
    void CMD_RocketSpawn(Vector3 playerPos, Quaternion orien, NetworkConnectionToClient conn = null)
    {
        GameObject rocket = Instantiate(rocketPrefab, playerPos, orien);
        // Owner is set before NetworkServer.Spawn, so the rocket's server-side hit and damage
        // checks know from its first Update whose collider to ignore.
        rocket.GetComponent<Rocket>().Owner = conn;
        NetworkServer.Spawn(rocket);
    }
}
