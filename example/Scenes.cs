using UnityEngine;

// The scenes of the game as Unity's build settings list them, and the level table that the
// skill-shot scene and the level screens share. Each scene is built from plain objects carrying
// the game's own scripts, with blank placeholder art.
public static class Scenes
{
    public static readonly string[] Names =
    {
        "LoadingScene", "GUIScene", "TempScene", "GameScene", "MultiPlayerScene",
        "ArcadeScene", "GameScene_2ndEnvrmnt", "ArcadeScene_2ndEnvrmnt", "Multiplayer_2ndEnvrmnt"
    };

    public const int Stages = 3, LevelsPerStage = 4;

    // Starts the engine afresh (empty PlayerPrefs, unpaid billing) and loads the first scene.
    public static void Start(string first = "LoadingScene")
    {
        EngineHost.Reset();
        EngineHost.Scenes = Names;
        EngineHost.SceneBuilder = Build;
        EngineHost.LoadScene(first);
    }

    static void Build(string name)
    {
        switch (name)
        {
            case "LoadingScene": Menus.Loading(); break;
            case "GUIScene": Menus.GUIScene(); break;
            case "TempScene": Menus.TempScene(); break;
            case "ArcadeScene": Arcade.Build(1); break;
            case "ArcadeScene_2ndEnvrmnt": Arcade.Build(2); break;
            case "GameScene": Pool.VsComputer(1); break;
            case "GameScene_2ndEnvrmnt": Pool.VsComputer(2); break;
            case "MultiPlayerScene": Pool.TwoPlayer(1); break;
            case "Multiplayer_2ndEnvrmnt": Pool.TwoPlayer(2); break;
        }
    }

    // Level "stage_level" (both from 1): two balls to sink; 2 shots give three stars, 3 two, 4 one;
    // the fourth level ends its stage; stage 3 is played against a 30 s clock.
    public static LevelInfo Level(int stage, int level, GameObject balls)
    {
        return new LevelInfo
        {
            _name = stage + "_" + level, _balls = balls, _cuePosition = new Vector3(-3, -0.49f, -13),
            _ballsToSink = 2, _shotsLimit = 4, _shotsFor3Star = 2, _shotsFor2Star = 3, _shotsFor1Star = 4,
            _isLastLevel = level == LevelsPerStage, _isTimeBased = stage == 3, _timeLimit = 30
        };
    }
}
