using Mirror;
using UnityEngine;

public class PlayerSoundManager : NetworkBehaviour
{
    public static PlayerSoundManager inst;
    public AudioSource hitSound;

    private void Awake()
    {
        // The last manager to wake plays every hit sound.
        inst = this;
    }

    public static void PlayHitSound(int dmg)
    {
        inst.hitSound.Play();
    }

    [TargetRpc]
    public void RPC_Hitsound(NetworkConnection conn, int dmg)
    {
        PlayHitSound(dmg);
    }
}
