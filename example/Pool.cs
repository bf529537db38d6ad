using UnityEngine;

// The 8-ball scenes: against the computer, and two-player play.
public static class Pool
{
    public static void VsComputer(int room)
    {
    }

    public static void TwoPlayer(int room)
    {
    }
}
