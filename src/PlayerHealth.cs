/*
 * Subtracts damage; at zero or below, only the locally owned copy sets PlayerDeath.dead.
 */
using Mirror;

public class PlayerHealth : NetworkBehaviour
{
    public int health = 100;

    public void DAMAGE(int dmg)
    {
        health -= dmg;
        if (health <= 0 && hasAuthority)
        {
            PlayerDeath.dead = true;
        }
    }
}
