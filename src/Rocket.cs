/*
 * A rocket that flies forward under server control and explodes on the first solid surface it hits
 * that is not its owner, or once it has lived too many frames. Update and OnTriggerEnter both look
 * for hits and both call Explode, which clears armed so later hits are ignored. Explode goes
 * through NetworkManagerDM.Players, damages every player except Owner, and sends each player a
 * targeted RPC carrying a push vector. It then despawns the rocket a second later. On each client,
 * the RPC plays the explosion visuals and adds the push to the local PlayerMovement.
 */
using UnityEngine;
using Mirror;
using System.Threading.Tasks;

public class Rocket : NetworkBehaviour
{
    public bool armed = true;
    /// <summary>
    /// Connection of the player who fired. The hit checks skip its identity's collider, and it is
    /// left out of damage, but it still gets knockback.
    /// </summary>
    public NetworkConnection Owner;
    public const float rocketSpeed = 50f;
    public const int rocketDmg = 100;
    public const float explosionRange = 5f;
    public const float directRange = 0.75f;
    public const float explosionPush = 25f;
    private Vector3 lastPos;
    /// <summary>
    /// Counts Update calls. Past lifeLimit (10000) the rocket explodes, so its lifetime in seconds
    /// depends on frame rate.
    /// </summary>
    private int lifetimeFrames;
    private int lifeLimit = 10000;
    public ParticleSystem ps;
    public GameObject explosion;

    [ServerCallback]
    private void Update()
    {
        //Server-Only!!!
        if (!NetworkServer.active)
        {
            return;
        }

        if (!armed)
        {
            return;
        }

        lastPos = transform.position;
        //Move rocket forward
        transform.position += transform.forward * Time.deltaTime * rocketSpeed;
        //Check if raycast hits something between lastPos and tranform.position
        RaycastHit hit;
        // Casts along the segment just travelled, so a surface crossed within a single frame is
        // still found. At 50 units/s and 60 fps that segment is about 0.83 units.
        bool rayHit = Physics.Raycast(lastPos, (transform.position - lastPos).normalized, out hit, Vector3.Distance(transform.position, lastPos));
        if (rayHit)
        {
            // Triggers and the owner's collider are passed through. Any other hit snaps the rocket
            // to the hit point before it explodes, so the blast centre sits on the surface.
            if (hit.collider.gameObject != this.gameObject)
            {
                //Special cases for colliding with owner
                if (hit.collider.isTrigger == true)
                {
                    //Triggerbox, current position
                    //Do nothing
                }
                else if (hit.collider.Equals(Owner.identity?.gameObject.GetComponent<Collider>()))
                {
                    //Inside owner, current position
                    //Do nothing
                }
                else
                {
                    //Move the rocket to the surface
                    transform.position = hit.point;
                    //Explode the rocket
                    Explode();
                }
            }
        }

        lifetimeFrames++;
        if (lifetimeFrames > lifeLimit)
        {
            Explode();
        }
        //Make sure no travel goes through walls and triggerboxes (raycasts for both)
    }

    [ServerCallback]
    private void OnTriggerEnter(Collider other)
    {
        if (!NetworkServer.active)
        {
            return;
        }

        if (!armed)
        {
            return;
        }

        // Uses the same filter as the raycast in Update, but explodes wherever the rocket
        // currently is rather than at a snapped surface point.
        if(other.isTrigger == true)
        {
            //Triggerbox, current position
            //Do nothing
        }else if (other.Equals(Owner.identity?.gameObject.GetComponent<Collider>()))
        {
            //Inside owner, current position
            //Do nothing
        }
        else
        {
            //Explode if hits surface
            Explode();
        }
    }

    [Server]
    public async void Explode()
    {
        Debug.Log("Exploded");
        // Cleared first so Update and OnTriggerEnter stop acting during the one-second wait before
        // despawn.
        armed = false;

        //Deal damage to nearby players
        Vector3 pos = transform.position;
        foreach (var player in NetworkManagerDM.Players)
        {
            GameObject playerCharacter = player.identity.gameObject;
            float dist = Vector3.Distance(playerCharacter.transform.position, pos);
            // Only players strictly within 5 units are hurt or pushed. The rest still get an RPC
            // with a zero push, so their client shows the explosion too.
            if (dist < explosionRange)
            {
                //RPC to all clients to apply position addition
                //Direct Damage
                if(playerCharacter != Owner.identity?.gameObject)
                {
                    //Damage
                    if(dist < directRange)
                    {
                        playerCharacter.GetComponent<PlayerHealth>().DAMAGE(rocketDmg);
                        PlayerSoundManager.inst.RPC_Hitsound(Owner, rocketDmg);
                    }
                    else
                    {
                        // Damage falls off linearly and is truncated. At 2.5 units it is 100 * (1
                        // - 0.5) = 50, and at 4.99 units it is 0. Inside 0.75 units the full 100
                        // applies instead.
                        int damage = (int)(rocketDmg * (1f - (dist/explosionRange)));
                        playerCharacter.GetComponent<PlayerHealth>().DAMAGE(damage);
                        PlayerSoundManager.inst.RPC_Hitsound(Owner, damage);
                        Debug.Log(damage);
                    }
                }
                //Knockback
                Vector3 toPlayer = playerCharacter.transform.position - pos;
                // The push points away from the blast centre and scales like the damage. At 2.5
                // units it is 25 * 0.5 = 12.5, before the client halves it for grounded players.
                RPC_HitByExplosion(player, toPlayer.normalized * explosionPush * (1f - (toPlayer.magnitude/explosionRange)));
            }
            else
            {
                //Knock back null
                RPC_HitByExplosion(player, Vector3.zero);
            }
        }
        await Task.Delay(1000);
        //Destroy the rocket on the server
        NetworkServer.Destroy(this.gameObject);
    }

    [TargetRpc]
    private void RPC_HitByExplosion(NetworkConnection conn, Vector3 velocityAdd)
    {
        Debug.Log("RPC_EXPLODE");

        // Runs on the targeted client. Detaching the particle system first keeps it from being
        // disabled along with the hidden children, and its position serves as the explosion spawn
        // point.
        ps.transform.parent = null;
        ps.Stop();
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
        Instantiate(explosion, ps.transform.position, Quaternion.identity);

        // A grounded player gets half the push, so 12.5 becomes 6.25.
        float pushMult = PlayerMovement.inst.grounded ? 0.5f : 1f;
        PlayerMovement.inst.velocity += velocityAdd*pushMult;
    }
}
