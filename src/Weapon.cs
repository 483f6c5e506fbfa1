/*
 * Base class for player weapons. Each frame a weapon acts only if its slot is the shared equipped
 * slot, waits out the swap and fire cooldowns, and calls FIRE1 while the left mouse button is
 * held. DamageCast lets subclasses damage players by raycast and relay a tracer to all clients.
 */
using Mirror;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

public class Weapon : NetworkBehaviour
{
    /// <summary>
    /// Static, so a single selected slot is shared by all weapons, and only the weapon whose
    /// weaponSlot matches runs its Update logic.
    /// </summary>
    public static int equipped;
    [HideInInspector] public int weaponSlot;
    [HideInInspector] public float cooldown;
    [HideInInspector] public float swapCooldown;
    public const float globalWeaponSwitchCooldown = 0.15f;

    public virtual float WeaponCooldown => 0.5f; 

    [Header("Bullet Tracers")]
    public TrailRenderer trail;
    public Transform shootPosition;
    public GameObject impactParticle;

    protected async void Awake()
    {
        // Authority is checked after a 100 ms delay. Copies without authority run
        // WeaponNotAuthorized and remove this component, so only owned copies reach WeaponAwake.
        await Task.Delay(100);
        if (!this.hasAuthority)
        {
                WeaponNotAuthorized();
                Destroy(this);
                return;
        }
        WeaponAwake();
    }

    public virtual void WeaponAwake()
    {

    }

    public virtual void WeaponNotAuthorized()
    {

    }

    protected void Update()
    {
        //Idle if not equipped
        if (equipped != weaponSlot || GameState.GamePaused == true || PlayerDeath.dead)
        {
            return;
        }

        //Weapon Swap Cooldown
        if (swapCooldown > 0f)
        {
            swapCooldown -= Time.deltaTime;
            return;
        }

        //Attack Cooldown (Semi-Auto)
        if(cooldown < 0f)
        {

            // Firing needs cooldown below zero. After FIRE1 sets 0.5, frames subtract deltaTime
            // until it goes negative, so holding the button fires roughly every 0.5 s plus a
            // frame.
            if (Input.GetMouseButton(0)){
                FIRE1();
                return;
            }
        }
        else
        {
            cooldown -= Time.deltaTime;

        }
    }

    

    /// <summary>
    /// Fires the weapon
    /// </summary>
    public virtual void FIRE1()
    {
        cooldown = WeaponCooldown;
    }

    /// <summary>
    /// on EQUIP weapon
    /// </summary>
    public virtual void EQUIP()
    {
        swapCooldown = globalWeaponSwitchCooldown;

    }

    /// <summary>
    /// on UNEQUIP weapon
    /// </summary>
    public virtual void UNEQUIP()
    {
        // Resets to zero, so the first equipped frame after the 0.15 s swap delay takes it below
        // zero and the next can fire.
        cooldown = 0;
    }

    protected void DamageCast(Ray ray, int damage)
    {
        if (Physics.Raycast(ray, out RaycastHit hit))
        {

            //Bullet Trail
            if (trail != null)
            {
                CMD_Trail(shootPosition.position, hit.point, hit.normal);
            }

            // The raycast has no range limit. Damage applies only to colliders tagged Player other
            // than this object.
            if (hit.collider.CompareTag("Player") && hit.collider.gameObject != this.gameObject) 
            {
                hit.collider.GetComponent<PlayerHealth>().DAMAGE(damage);
                PlayerSoundManager.PlayHitSound(damage);
            }


        }
    }

    [Command(requiresAuthority = false)]
    public void CMD_Trail(Vector3 shootpos, Vector3 hitpoint, Vector3 hitnormal)
    {
        RPC_Trail(shootpos, hitpoint, hitnormal);
    }

    [ClientRpc]
    public void RPC_Trail(Vector3 shootpos, Vector3 hitpoint, Vector3 hitnormal)
    {
        StartCoroutine(SpawnTrail(shootpos, hitpoint, hitnormal));
    }

    IEnumerator SpawnTrail(Vector3 origin, Vector3 hit, Vector3 hitnormal)
    {
        TrailRenderer t = Instantiate(trail, origin, Quaternion.identity);

        while(t.transform.position != hit)
        {
            // Moves the trail at 360 units per second until it lands exactly on the hit point,
            // then keeps it for its trail time so the tail fades before removal.
            t.transform.position = Vector3.MoveTowards(t.transform.position, hit, Time.deltaTime * 360f);
            yield return null;
        }

        Destroy(t.gameObject, t.time);

    }
}
