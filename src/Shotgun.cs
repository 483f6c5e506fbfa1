/*
 * A hitscan weapon that casts ten rays from the camera per shot. One goes straight ahead and nine
 * pass through points on a unit circle around the aim point, each dealing dmg through the base
 * DamageCast.
 */
using System.Collections.Generic;
using UnityEngine;

public class Shotgun : Weapon
{
    public GameObject shotgunModelReference;

    [Header("Settings")]
    public float planeDist;
    public int dmg;

    public override float WeaponCooldown => 0.75f;

    public override void WeaponNotAuthorized()
    {
        base.WeaponNotAuthorized();
        Destroy(shotgunModelReference);
    }
    public override void EQUIP()
    {
        base.EQUIP();
        shotgunModelReference.SetActive(true);
    }

    public override void UNEQUIP()
    {
        base.UNEQUIP();
        shotgunModelReference.SetActive(false);
        
    }

    public override void FIRE1()
    {

        base.FIRE1();

        //Spread Out Raycast

        //center line
        Vector3 fwd = PlayerCamera.inst.cam.transform.forward;
        Vector3 up = PlayerCamera.inst.cam.transform.up;
        Vector3 right = PlayerCamera.inst.cam.transform.right;

        //Center of plane plus points on a circle around it to give a cone feel
        List<Vector3> vecs = new List<Vector3>();
        // The circle has radius 1 around a point planeDist ahead, so the spread half-angle is
        // atan(1 / planeDist). For example, a planeDist of 5 gives about 11.3 degrees.
        Vector3 origin = PlayerCamera.inst.cam.transform.position + fwd*planeDist;
        
        vecs.Add(origin);

        //Circle points on the plane

        float angleChange = 40f;
        // Nine steps of 40 degrees cover 0 to 320, spacing the points evenly around the whole
        // circle.
        for(var i = 0; i < 9; i ++)
        {
            float angle = i * angleChange;
            
            vecs.Add(
                origin + 
                Mathf.Sin(angle * Mathf.Deg2Rad) * up +
                Mathf.Cos(angle * Mathf.Deg2Rad) * right
                );
        }

        foreach(var v in vecs)
        {
            Vector3 dir = (v - PlayerCamera.inst.cam.transform.position).normalized;
            // Each ray deals dmg independently, so a target struck by all ten takes ten times dmg.
            DamageCast(new Ray(PlayerCamera.inst.cam.transform.position, dir), dmg);
        }
    }
}
