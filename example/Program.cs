using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The start: plays Unity's part for the game. It loads the first scene (the loading screen), then
// takes the player's actions, one a line, from its arguments or else from standard input, runs the
// frames, and prints what the game did: scenes and screens loaded, platform requests and
// PlayerPrefs changed.
//   wait <seconds>       run the frames of that many seconds
//   click <item name>    click a screen item, e.g. "click SkillShots", "click Let's Play"
//   back                 the Escape (Android back) key
//   shot [ball ...]      aim and strike; the named balls ("1", "2", "whiteball") are pocketed
//                        (against the computer, the first named ball is the cue ball's first contact;
//                        on the computer's turn it is what the computer's strike gives)
public static class Program
{
    static string sScreen = string.Empty, sMatch = string.Empty;
    static int sScenes, sRequests, sErrors, sPages;
    static Dictionary<string, object> sPrefs = new Dictionary<string, object>();

    public static void Main(string[] args)
    {
        Scenes.Start();
        Report("start");
        IEnumerable<string> lines = args.Length > 0 ? args : ReadLines();
        foreach (string line in lines.Select(l => l.Trim()).Where(l => l.Length > 0))
        {
            try
            {
                Do(line);
            }
            catch (ArgumentException e)
            {
                Console.WriteLine("  cannot: " + e.Message);
            }
            Report(line);
        }
    }

    static IEnumerable<string> ReadLines()
    {
        string line;
        while ((line = Console.ReadLine()) != null) yield return line;
    }

    static void Do(string line)
    {
        string[] words = line.Split(' ');
        string rest = line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "wait":
                EngineHost.Step((int)Math.Round(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture) / Time.deltaTime));
                break;
            case "click":
                Player.Click(rest);
                break;
            case "back":
                Player.Back();
                break;
            case "shot":
                if (GameObject.Find("GameManager") != null) Arcade.Shot(words.Skip(1).ToArray());
                else Pool.Shot(words.Skip(1).ToArray());
                break;
            default:
                throw new ArgumentException("unknown action " + words[0]);
        }
    }

    static void Report(string action)
    {
        Console.WriteLine("> " + action + "   (t = " + Time.time.ToString("0.00") + " s)");
        foreach (string scene in EngineHost.LoadedScenes.Skip(sScenes))
            Console.WriteLine("  scene: " + scene + " (" + Array.IndexOf(Scenes.Names, scene) + ")");
        sScenes = EngineHost.LoadedScenes.Count;
        GameObject manager = GameObject.Find("ScreenManager");
        GUIItemsManager current = manager == null ? null : manager.GetComponent<ScreenManager>().mcurGUIItemsManager;
        string screen = current == null ? "-" : current.name;
        if (screen != sScreen)
        {
            sScreen = screen;
            Console.WriteLine("  screen: " + screen);
        }
        GameObject control = GameObject.Find("GameControl");
        GameControl game = control == null ? null : control.GetComponent<GameControl>();
        if (game != null && game.allballs != null)
        {
            string match = (game.playerChance ? "player's turn" : game.aiChance ? "computer's turn" : "match over")
                + (game.groupAsigned ? ", player has " + (game.allballs[0].tag == "ball" ? "1-7" : "9-15") : "")
                + ", points " + game.playerpoints + " to " + game.AIpoints + (Pool.Foul ? ", foul" : "")
                + (game.playerwin ? ", player wins" : "") + (game.aiwin ? ", computer wins" : "");
            if (match != sMatch) Console.WriteLine("  match: " + match);
            sMatch = match;
        }
        foreach (string url in EngineHost.OpenedURLs.Skip(sPages)) Console.WriteLine("  page: " + url);
        sPages = EngineHost.OpenedURLs.Count;
        foreach (string request in PhonePlatform.Requests.Skip(sRequests)) Console.WriteLine("  platform: " + request);
        sRequests = PhonePlatform.Requests.Count;
        Dictionary<string, object> prefs = EngineHost.Prefs;
        foreach (KeyValuePair<string, object> pair in prefs.OrderBy(p => p.Key))
        {
            if (!sPrefs.TryGetValue(pair.Key, out object old) || !old.Equals(pair.Value))
                Console.WriteLine("  PlayerPrefs " + pair.Key + " = " + pair.Value);
        }
        sPrefs = prefs;
        foreach (Exception e in EngineHost.Errors.Skip(sErrors)) Console.WriteLine("  error: " + e.Message);
        sErrors = EngineHost.Errors.Count;
    }
}
