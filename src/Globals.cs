/// <summary>
/// Values shared between the on-screen controls and the player.
/// </summary>
public static class Globals
{
    public static float MoveSideways;
    public static float MoveForwards;
    public static bool Jump;
}
