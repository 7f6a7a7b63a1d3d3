/*
 * Tests the mission flow. This covers map buttons and camera pan, level selection and mission
 * time, starting and finishing a level with saved progress and money, the dead camera and revive,
 * alerting every guard, the audio and colour lists in settings, briefing text, and the
 * GenericSingleton lookup. Every test begins from Play.Scene, so PlayerPrefs start empty.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class MissionTests
{
    [Fact]
    public void MapShowsLevelStatesPansAndSelects()
    {
        GameScene s = Play.Scene();
        Transform open = s.LevelButtons[0].transform, locked = s.LevelButtons[1].transform;
        // A level's state shows in which of its button's three children are active. On a fresh
        // save, level 0 shows only child 1, and level 1 shows children 1 and 2 and is not
        // interactable.
        Assert.True(Play.Active(open, 1) && !Play.Active(open, 0) && !Play.Active(open, 2) && s.LevelButtons[0].interactable);
        Assert.True(Play.Active(locked, 1) && Play.Active(locked, 2) && !s.LevelButtons[1].interactable);
        // The locked image's alpha must be 100/255, compared to 3 decimal places.
        Assert.Equal(100f / 255f, locked.GetChild(1).GetComponent<Image>().color.a, 3);

        // Progress keys are the scene name plus a level key and index. Turning the canvas off and
        // on makes the map read them again.
        PlayerPrefs.SetInt(Scenes.Scene1 + Prefs.LevelId + 0, 1);
        PlayerPrefs.SetInt(Scenes.Scene1 + Prefs.TotalLevelsUnlocked, 1);
        s.Canvas.SetActive(false);
        s.Canvas.SetActive(true);
        Assert.True(Play.Active(open, 0) && !Play.Active(open, 1));
        Assert.True(Play.Active(locked, 1) && !Play.Active(locked, 2) && s.LevelButtons[1].interactable);
        Assert.Equal(1f, locked.GetChild(1).GetComponent<Image>().color.a);

        // After one second the camera has panned to an x between 50 and 99.9 at height 50. It then
        // stops short of 100 and stays still for a further second.
        Play.Frames(1f);
        float x = s.RtsCamera.transform.position.x;
        Assert.InRange(x, 50f, 99.9f);
        Assert.Equal(50f, s.RtsCamera.transform.position.y);
        Play.Frames(1.1f);
        float stopped = s.RtsCamera.transform.position.x;
        Play.Frames(1f);
        Assert.True(stopped > x && stopped < 100f && stopped == s.RtsCamera.transform.position.x);

        // Pressing the second button selects id 1 and shows that level.
        s.Map.FncBtnPress(s.LevelButtons[1]);
        Assert.Equal(1, s.ScManager.SelectedLevelId);
        Assert.True(s.Levels.transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void SelectingALevelShowsOnlyItAndHealsItsGuards()
    {
        GameScene s = Play.Scene();
        Transform level1 = s.Levels.transform.GetChild(1);
        // Health is zeroed before selection to prove that selecting a level heals its guards back
        // to 100 and shows them.
        s.StationaryGuards[1].GetComponent<DamageManager>().CurrentHealth = 0f;
        GenericSingleton<UiManager>.Instance.FncSelectLevel(1);
        Assert.True(level1.gameObject.activeSelf && !s.Levels.transform.GetChild(0).gameObject.activeSelf);
        // The intro camera moves to the level's IntroCameraPos, and the RTS camera is turned off.
        Assert.Equal(level1.GetComponent<LevelHandler>().IntroCameraPos.position, s.IntroCamera.transform.position);
        Assert.True(s.IntroCamera.activeSelf && !s.RtsCamera.activeSelf);
        Assert.Equal(2, s.ScManager.TotalEnemyCount);
        Assert.Equal(100f, s.StationaryGuards[1].GetComponent<DamageManager>().CurrentHealth);
        Assert.True(s.StationaryGuards[1].gameObject.activeInHierarchy && s.PatrolGuards[1].gameObject.activeInHierarchy);
        Assert.Equal(45f, s.ScManager.TotalMissionTime);

        // With no third level under Levels, selecting id 2 hides both levels and leaves the enemy
        // count from the previous selection.
        s.ScManager.FncSelectLevel(2);
        Assert.False(level1.gameObject.activeSelf || s.Levels.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(2, s.ScManager.TotalEnemyCount);
    }

    [Fact]
    public void MissionTimeFollowsTheLevelId()
    {
        GameScene s = Play.Scene();
        for (int i = 2; i < 12; i++)
        {
            // Adds ten empty levels so ids 2 to 11 exist. Each needs an Enemy holder and an
            // IntroCameraPos.
            GameObject level = GameScene.Node("Level" + i, s.Levels.transform, Vector3.zero);
            LevelHandler handler = level.AddComponent<LevelHandler>();
            handler.IntroCameraPos = level.transform;
            handler.Enemy = GameScene.Node("Enemy", level.transform, Vector3.zero);
            level.SetActive(false);
        }
        // Times go 30 for id 0, then pairs of ids share 45, 60, 80, 100 and 120.
        float[] times = { 30f, 45f, 45f, 60f, 60f, 80f, 80f, 100f, 100f, 120f, 120f };
        for (int id = 0; id < times.Length; id++)
        {
            s.ScManager.FncSelectLevel(id);
            Assert.Equal(times[id], s.ScManager.TotalMissionTime);
        }
        // Id 11 is past the table, so the time set by hand is kept.
        s.ScManager.TotalMissionTime = 7f;
        s.ScManager.FncSelectLevel(11);
        Assert.Equal(7f, s.ScManager.TotalMissionTime);
    }

    [Fact]
    public void StartingPlacesThePlayerAndResetsGuardsToTheirSpawn()
    {
        GameScene s = Play.Scene();
        EnemyAi guard = s.PatrolGuards[0];
        Vector3 spawn = guard.transform.position;
        s.ScManager.FncSelectLevel(0);
        // Moves the guard, goes back to the map, then alerts it, marks it dead, gives it velocity
        // and shows the dead camera. FncStartLevel must undo all of this.
        guard.transform.position = spawn + new Vector3(5f, 0f, 5f);
        s.ScManager.FncBackToMap();
        s.ScManager.FncSelectLevel(0);
        guard.FncPlayerInSight();
        guard.IsAlive = false;
        guard.GetComponent<Rigidbody>().velocity = Vector3.one;
        s.PlayerDeadCamera.SetActive(true);

        s.ScManager.FncStartLevel();
        LevelHandler level = s.Levels.transform.GetChild(0).GetComponent<LevelHandler>();
        FPSController fps = s.Player.GetComponent<FPSController>();
        Assert.True(s.ScManager.IsMissionStarted && s.Player.activeSelf);
        Assert.Equal(level.PlayerPos.position, s.Player.transform.position);
        // Look limits are -45 to 45 on x and -20 to 20 on y.
        Assert.Equal(new[] { -45f, 45f, -20f, 20f }, new[] { fps.minimumX, fps.maximumX, fps.minimumY, fps.maximumY });
        Assert.False(s.IntroCamera.activeSelf || s.RtsCamera.activeSelf || s.PlayerDeadCamera.activeSelf);
        Assert.Equal(spawn, guard.transform.position);
        Assert.Equal(Vector3.zero, guard.GetComponent<Rigidbody>().velocity);
        Assert.True(guard.IsAlive && !guard.IsPlayerInSight && guard.EnumEnemyState == EnemyAi.EnemyStates.Casual);
        Assert.Equal("Casual", guard.GetComponent<MapMarker>().Marker.sprite.name);
    }

    [Fact]
    public void KillingTheLastGuardSavesProgressAndRewardOnce()
    {
        GameScene s = Play.Started();
        // A tagged player bullet is made. It must survive a kill while a guard remains and be
        // destroyed after the last kill.
        GameObject bullet = GameScene.Node("Bullet", null, Vector3.zero, Tags.BulletPlayer);
        bullet.SetActive(true);
        s.ScManager.FncRegisterEnemyHeadShot();
        s.ScManager.FncEnemyKilled(1);
        Play.Frames(0.1f);
        Assert.True(bullet);
        s.ScManager.FncEnemyKilled(2);
        Play.Frames(0.1f);
        Assert.False(bullet);
        // The mission is still running 2.9 seconds after the last kill and has ended by 3.1
        // seconds.
        Play.Frames(2.8f);
        Assert.True(s.ScManager.IsMissionStarted);
        Play.Frames(0.2f);
        Assert.Equal(1, PlayerPrefs.GetInt(Scenes.Scene1 + Prefs.LevelId + 0));
        Assert.Equal(1, PlayerPrefs.GetInt(Scenes.Scene1 + Prefs.TotalLevelsUnlocked));
        // The money banked is two kill rewards plus one headshot.
        Assert.Equal(2 * Values.ScoreEnemyKill + Values.ScoreEnemyHeadShot, PlayerPrefs.GetInt(Prefs.MoneyInBank));
        Assert.False(s.ScManager.IsMissionStarted || s.Player.activeSelf || s.Levels.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(s.RtsCamera.activeSelf);

        // A replay starts with no headshots, and completing a level below the unlocked count keeps it.
        s.ScManager.FncSelectLevel(0);
        s.ScManager.FncStartLevel();
        // The replay adds two more kill rewards and no headshot, and the unlocked count stays 1.
        s.ScManager.FncEnemyKilled(2);
        Play.Frames(3.1f);
        Assert.Equal(4 * Values.ScoreEnemyKill + Values.ScoreEnemyHeadShot, PlayerPrefs.GetInt(Prefs.MoneyInBank));
        Assert.Equal(1, PlayerPrefs.GetInt(Scenes.Scene1 + Prefs.TotalLevelsUnlocked));
    }

    [Fact]
    public void AnIncompleteMissionSavesNothingButReturnsToTheMap()
    {
        GameScene s = Play.Started();
        // With false as its first argument, finishing saves no money or progress but still returns
        // to the map.
        GenericSingleton<UiManager>.Instance.FncMissionComplete(false, 2, 1);
        Assert.Equal(0, PlayerPrefs.GetInt(Prefs.MoneyInBank));
        Assert.Equal(0, PlayerPrefs.GetInt(Scenes.Scene1 + Prefs.LevelId + 0));
        Assert.False(s.ScManager.IsMissionStarted || s.Player.activeSelf);
        Assert.True(s.RtsCamera.activeSelf);
    }

    [Fact]
    public void DeadCameraOrbitsTheBodyAndReviveRestoresThePlayer()
    {
        GameScene s = Play.Started();
        Transform body = GameScene.Node("Body", null, new Vector3(10f, 0f, 5f)).transform;
        s.ScManager.FncPlayerDied(body);
        Transform cam = s.PlayerDeadCamera.transform;
        // The camera starts at an offset of (2, 0, 3) from the body, facing it.
        Assert.Equal(new Vector3(12f, 0f, 8f), cam.position);
        Assert.Equal((body.position - cam.position).normalized, cam.forward);
        Play.Frames(1f);
        Assert.NotEqual(new Vector3(12f, 0f, 8f), cam.position);
        // After a second it has moved but keeps the distance √13 ≈ 3.606, to 3 decimals, and still
        // faces the body.
        Assert.Equal(Vector3.Distance(new Vector3(12f, 0f, 8f), body.position), Vector3.Distance(cam.position, body.position), 3);
        Assert.True((body.position - cam.position).normalized == cam.forward);

        s.Player.SetActive(false);
        s.Player.GetComponent<DamageHandler>().CurrentHealth = 0f;
        // Revive must show the player again, hide the dead camera and restore health to 100.
        s.ScManager.FncPlayerRevive();
        Assert.True(s.Player.activeSelf && !s.PlayerDeadCamera.activeSelf);
        Assert.Equal(100f, s.Player.GetComponent<DamageHandler>().CurrentHealth);
    }

    [Fact]
    public void AlertAllPutsEveryGuardOfTheLevelOnAlert()
    {
        GameScene s = Play.Scene();
        s.ScManager.FncSelectLevel(0);
        s.ScManager.FncAlertAllEnemies();
        foreach (EnemyAi guard in new[] { s.PatrolGuards[0], s.StationaryGuards[0] })
        {
            Assert.True(guard.IsPlayerInSight && guard.EnumEnemyState == EnemyAi.EnemyStates.Alert);
            Assert.Equal("Alert", guard.GetComponent<MapMarker>().Marker.sprite.name);
        }
    }

    [Fact]
    public void SettingsListTheSceneSourcesOnceAndItsColourCurves()
    {
        GameScene s = Play.Scene();
        AudioSource sfx = s.RtsCamera.AddComponent<AudioSource>();
        GameObject music = GameScene.Node("Music", null, Vector3.zero, Tags.GameBgMusic);
        music.AddComponent<AudioSource>();
        music.SetActive(true);
        // The music source on the object tagged GameBgMusic is left out of the list.
        Assert.Equal(new[] { sfx }, s.ScManager.SfxAudioSources);
        AudioSource added = s.GameController.AddComponent<AudioSource>();
        // A new source appears at once. OrderBy puts the added source last, so the list's own
        // order does not matter.
        Assert.Equal(new[] { sfx, added }, s.ScManager.SfxAudioSources.OrderBy(a => a == added));
        Object.Destroy(added);
        // Object.Destroy is deferred, so the destroyed source drops out of the list after a frame.
        Play.Frames(0.1f);
        Assert.Equal(new[] { sfx }, s.ScManager.SfxAudioSources);

        ColorCorrectionCurves curves = s.RtsCamera.AddComponent<ColorCorrectionCurves>();
        Assert.Equal(new[] { curves }, s.ScManager.ColorCorrectionCurvesScripts);
    }

    [Fact]
    public void BriefingFollowsTheMissionScene()
    {
        GameScene s = Play.Scene();
        LevelIntro intro = s.GameController.AddComponent<LevelIntro>();
        // Finds the non-public instance method marked with the ContextMenu item "Get Level Intros"
        // by reflection and runs it, as the editor menu would.
        var menu = typeof(LevelIntro).GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .Single(m => m.GetCustomAttributes(typeof(ContextMenu), false).Cast<ContextMenu>().Any(c => c.menuItem == "Get Level Intros"));
        menu.Invoke(intro, null);
        // Each of the three missions must get ten non-empty intros. Index 3 is the fourth level of
        // mission 1.
        Assert.True(new[] { intro.IntroMission1, intro.IntroMission2, intro.IntroMission3 }.All(a => a.Length == 10 && a.All(t => t.Length > 0)));
        Assert.Equal(LevelDetails.Msn1_Lvl4, intro.FncGetLevelIntro(3));

        SceneManager.LoadScene(Scenes.MainMenu);
        // After the main menu scene is loaded, the same index gives different text, so the
        // briefing depends on the active scene.
        Assert.Equal("Kill the enemy shooter before you run out of time.", intro.FncGetLevelIntro(3));
    }

    [Fact]
    public void SingletonFindsCreatesAndKeepsOne()
    {
        GameScene s = Play.Scene();
        Assert.Same(s.ScManager, GenericSingleton<ScManager>.Instance);
        // No TimerManager exists yet, so Instance creates one named after the type. A later copy
        // is destroyed within 0.1 seconds and Instance does not change.
        TimerManager created = GenericSingleton<TimerManager>.Instance;
        Assert.Equal("TimerManager", created.name);
        GameObject copy = GameScene.Node("Copy", null, Vector3.zero);
        copy.AddComponent<TimerManager>();
        copy.SetActive(true);
        Play.Frames(0.1f);
        Assert.False(copy);
        Assert.Same(created, GenericSingleton<TimerManager>.Instance);

        GameScene reloaded = Play.Scene();
        // After a reload, Instance resolves to the new scene's ScManager.
        Assert.Same(reloaded.ScManager, GenericSingleton<ScManager>.Instance);

        // Read by another script before its own Awake, the scene's singleton keeps its place.
        GameObject early = GameScene.Node("Early", null, Vector3.zero);
        // ReadsTimersOnAwake is added first. The TimerManager on the same object must survive and
        // become the instance.
        early.AddComponent<ReadsTimersOnAwake>();
        TimerManager timers = early.AddComponent<TimerManager>();
        early.SetActive(true);
        Play.Frames(0.1f);
        Assert.True(timers);
        Assert.Same(timers, GenericSingleton<TimerManager>.Instance);
    }

    class ReadsTimersOnAwake : MonoBehaviour
    {
        /// <summary>
        /// Only reads Instance, to trigger the lookup during Awake.
        /// </summary>
        void Awake() => _ = GenericSingleton<TimerManager>.Instance;
    }
}
