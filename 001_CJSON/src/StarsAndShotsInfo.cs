using UnityEngine;

[System.Serializable]
public class StarsAndShotsInfo
{
    public string stage_level;
    public int _shotsFor3Star;
    public int _shotsFor2Star;
    public int _shotsFor1Star;
}
