using UnityEngine;

// Blank placeholder art and the GUI pieces that screens are made of. The pieces of a screen are laid
// out on a grid, so that each has its own place to click.
public static class Ui
{
    public static Texture2D Art(string name)
    {
        return new Texture2D(1, 1) { name = name };
    }

    public static GameObject Node(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    // A screen's root with its script: a prefab for ScreenManager, or an object placed in the scene.
    public static T Screen<T>(string name, bool prefab) where T : Component
    {
        GameObject root = prefab ? EngineHost.Prefab(name) : new GameObject(name);
        return root.AddComponent<T>();
    }

    // A picture at the screen's next free place: viewport position plus an 80x40 pixel inset.
    public static GUITexture Picture(Component screen, string name)
    {
        GameObject go = Node(name, screen.gameObject);
        int i = screen.transform.childCount - 1;
        go.transform.position = new Vector3(0.06f + (i % 8) * 0.12f, 0.94f - (i / 8) * 0.1f, 0);
        GUITexture texture = go.AddComponent<GUITexture>();
        texture.texture = Art(name);
        texture.pixelInset = new Rect(-40, -20, 80, 40);
        return texture;
    }

    public static T Item<T>(Component screen, string name) where T : GUIItem
    {
        return Picture(screen, name).gameObject.AddComponent<T>();
    }

    public static GUIItemButton Button(Component screen, string name)
    {
        return Item<GUIItemButton>(screen, name);
    }

    public static void Buttons(Component screen, params string[] names)
    {
        foreach (string name in names) Button(screen, name);
    }

    public static GUIText Text(Component screen, string name)
    {
        return Node(name, screen.gameObject).AddComponent<GUIText>();
    }
}

// The player's hand: clicks on screen items and keys, as input over frames.
public static class Player
{
    // Clicks the centre of the active item of that name.
    public static void Click(string itemName)
    {
        GameObject item = GameObject.Find(itemName);
        if (item == null) throw new System.ArgumentException("nothing named " + itemName + " on screen");
        Vector3 p = item.transform.position;
        Rect inset = item.GetComponent<GUITexture>().pixelInset;
        EngineHost.Click(new Vector2(p.x * Screen.width + inset.center.x, p.y * Screen.height + inset.center.y));
        EngineHost.Step();
    }

    // The Escape key, Android's back button.
    public static void Back()
    {
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
    }
}
