/// <summary>
/// Shared flag, raised when the local player's health drops to zero or below.
/// </summary>
public static class PlayerDeath
{
    public static bool dead;
}
