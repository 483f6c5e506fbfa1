/// <summary>
/// Shared pause flag; while set, the tests expect no shots.
/// </summary>
public static class GameState
{
    public static bool GamePaused;
}
