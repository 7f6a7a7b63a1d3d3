/*
 * Main loads the scene through SceneManager, whose sceneLoaded handler builds a fresh GameScene on
 * every load. It then drives level 0 from selection to mission complete by calling the scripts'
 * public methods between frame steps, printing a numbered report line after each stage. The run
 * ends by reloading the scene through SceneFader and waiting until the handler has replaced scene.
 * The exit code is 0 only when that reload happened and level 1's button is interactable, and 1
 * otherwise.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the engine's part for one run through the game: loads the mission scene, steps frames at 60 a
/// second, presses the map's buttons and raises the shooting clip's event. The game logic is all in src/.
/// </summary>
public static class Program
{
    static GameScene scene;

    static void Frames(float seconds)
    {
        // Steps seconds times 60 frames of 1/60 s each; Frames(2f) runs 120.
        for (int i = 0; i < seconds * 60f; i++) EngineLoop.Step(1f / 60f);
    }

    static string MapStatus()
    {
        string status = "";
        foreach (var btn in scene.LevelButtons)
            status += $" {btn.name} {(btn.transform.GetChild(2).gameObject.activeSelf ? "locked" : btn.transform.GetChild(0).gameObject.activeSelf ? "completed" : "open")};";
        return status;
    }

    public static int Main()
    {
        UnityEngine.Random.InitState(1);
        SceneManager.sceneLoaded += loaded => scene = GameScene.Build();
        SceneManager.LoadScene(Scenes.Scene1);
        // One frame so every script's Start has run before the map is read.
        EngineLoop.Step(1f / 60f);
        Console.WriteLine("1. Map:" + MapStatus());

        scene.Map.FncBtnPress(scene.LevelButtons[0]);
        ScManager sc = scene.ScManager;
        bool introOn = sc.IntroCamera.activeSelf;
        sc.FncStartLevel();
        FPSController fps = sc.Player.GetComponent<FPSController>();
        Console.WriteLine($"2. Level {sc.SelectedLevelId} selected (intro camera on: {introOn}, {sc.TotalEnemyCount} guards, {sc.TotalMissionTime} s) and started: player at {sc.Player.transform.position}, aim X {fps.minimumX}..{fps.maximumX}, Y {fps.minimumY}..{fps.maximumY}");

        EnemyAi patrol = scene.PatrolGuards[0], guard = scene.StationaryGuards[0];
        for (int second = 2; second <= 8; second += 2)
        {
            Frames(2f);
            Console.WriteLine($"3. After {second} s the patrol guard is at {patrol.transform.position}");
        }

        Animator animator = guard.GetComponent<Animator>();
        HashIds ids = scene.GameController.GetComponent<HashIds>();
        // At most 600 frames, 10 seconds, waiting for the stationary guard to crouch or shoot.
        for (int frame = 0; frame < 600 && !animator.GetBool(ids.BoolCrouching) && !animator.GetBool(ids.BoolShooting); frame++) EngineLoop.Step(1f / 60f);
        string pose = animator.GetBool(ids.BoolCrouching) ? "Crouching" : animator.GetBool(ids.BoolShooting) ? "Shooting" : "none";
        guard.EventShootBullet();
        GameObject bullet = GameObject.FindGameObjectWithTag(Tags.BulletEnemy);
        Console.WriteLine($"4. The stationary guard sees the player: {guard.EnumEnemyState}, marker {guard.GetComponent<MapMarker>().Marker.sprite.name}, pose {pose}; " +
            $"bullet {(bullet ? "fired from " + bullet.transform.position : "none")}, muzzle shown: {guard.BulletSpawner.GetChild(0).gameObject.activeSelf}");

        sc.FncRegisterEnemyHeadShot();
        sc.FncEnemyKilled(1);
        sc.FncEnemyKilled(1);
        Frames(3.1f);
        Console.WriteLine($"5. Mission complete: level 0 done = {PlayerPrefs.GetInt(Scenes.Scene1 + Prefs.LevelId + 0)}, levels unlocked = {PlayerPrefs.GetInt(Scenes.Scene1 + Prefs.TotalLevelsUnlocked)}, " +
            $"money = {PlayerPrefs.GetInt(Prefs.MoneyInBank)}, mission running: {sc.IsMissionStarted}, RTS camera on: {sc.RtsCamera.activeSelf}");

        GameScene before = scene;
        scene.SceneFader.FncLoadScene(Scenes.Scene1);
        // Up to 600 frames until the sceneLoaded handler swaps in a new GameScene; the extra frame
        // after it lets the new scripts' Start run.
        for (int frame = 0; frame < 600 && scene == before; frame++) EngineLoop.Step(1f / 60f);
        EngineLoop.Step(1f / 60f);
        Console.WriteLine("6. Map after reloading " + SceneManager.GetActiveScene().name + ":" + MapStatus());
        return scene != before && scene.LevelButtons[1].interactable ? 0 : 1;
    }
}
