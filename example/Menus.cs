using UnityEngine;

// The menu scenes: the loading scene, GUIScene (the main menu and its screens) and TempScene.
public static class Menus
{
    public static void Loading()
    {
        new GameObject("Loading").AddComponent<LoadingGUIItemsManager>();
    }

    public static void GUIScene()
    {
    }

    public static void TempScene()
    {
    }

    // The skill-shot level intro, shown from the level screen and from a finished level.
    public static GameObject InitialScreen()
    {
        InitialScreen screen = Ui.Screen<InitialScreen>("InitialScreen", true);
        screen._stage_text = Ui.Text(screen, "StageText");
        screen._level_text = Ui.Text(screen, "LevelText");
        screen._star_1_text = Ui.Text(screen, "Star1Text");
        screen._star_2_text = Ui.Text(screen, "Star2Text");
        screen._star_3_text = Ui.Text(screen, "Star3Text");
        screen._stage_levels = new StarsAndShotsInfo[Scenes.Stages * Scenes.LevelsPerStage];
        for (int i = 0; i < screen._stage_levels.Length; i++)
        {
            LevelInfo level = Scenes.Level(i / Scenes.LevelsPerStage + 1, i % Scenes.LevelsPerStage + 1, null);
            screen._stage_levels[i] = new StarsAndShotsInfo
            {
                stage_level = level._name, _shotsFor1Star = level._shotsFor1Star,
                _shotsFor2Star = level._shotsFor2Star, _shotsFor3Star = level._shotsFor3Star
            };
        }
        Ui.Button(screen, "Let's Play");
        return screen.gameObject;
    }
}
