/// <summary>
/// A screen item shown as a picture, such as a player's avatar.
/// </summary>
public class GUIItemImage : GUIItem
{
}
