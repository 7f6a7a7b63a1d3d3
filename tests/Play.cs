/*
 * Helpers that reset saved prefs, time scale and the random seed before each load, and then
 * advance the engine in fixed 1/60 second steps. Tests run one at a time because they share the
 * loaded scene and PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's mission scene afresh and steps frames, as the engine would.</summary>
static class Play
{
    public static GameScene Scene(int seed = 1)
    {
        // Clearing prefs keeps money and progress from earlier tests from leaking in.
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        Random.InitState(seed);
        SceneManager.LoadScene(Scenes.Scene1);
        GameScene scene = GameScene.Build();
        Frames(1f / 60f);
        return scene;
    }

    public static GameScene Started(int seed = 1)
    {
        GameScene scene = Scene(seed);
        scene.Map.FncBtnPress(scene.LevelButtons[0]);
        scene.ScManager.FncStartLevel();
        return scene;
    }

    public static void Frames(float seconds)
    {
        // Seconds are rounded to whole 60ths, with at least one frame. For example, 0.1 gives 6
        // frames and 0.001 gives 1.
        int frames = System.Math.Max(1, (int)System.Math.Round(seconds * 60f));
        for (int i = 0; i < frames; i++) EngineLoop.Step(1f / 60f);
    }

    public static GameObject Wall(Vector3 center, Vector3 size)
    {
        GameObject wall = GameScene.Node("Wall", null, center);
        wall.AddComponent<BoxCollider>().size = size;
        wall.SetActive(true);
        return wall;
    }

    public static bool Active(Transform t, int child) => t.GetChild(child).gameObject.activeSelf;
}
