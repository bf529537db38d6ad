using UnityEngine;

// The skill-shot (arcade) scene.
public static class Arcade
{
    public static void Build(int room)
    {
    }
}
