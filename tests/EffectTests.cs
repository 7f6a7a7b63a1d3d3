/*
 * xUnit checks of the game's effect, input and helper scripts. Each test builds a scene with
 * Play.Scene or Play.Started, sometimes adds lone UI nodes, advances time with Play.Frames, and
 * compares colors, flags, positions, sounds and callback counts with timings worked out from the
 * values it set. Time.timeScale and SceneManager.AsyncLoadSeconds are static, so the tests that
 * change them set them back before they end.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EffectTests
{
    /// <summary>
    /// Makes a UI node at the origin, optionally under a parent; callers add components and set
    /// fields before calling SetActive(true).
    /// </summary>
    static GameObject Ui(string name, Transform parent = null) => GameScene.Node(name, parent, Vector3.zero, ui: true);

    [Fact]
    public void SceneFaderFadesInThenFadesOutAndLoadsTheScene()
    {
        GameScene s = Play.Scene();
        Image fader = s.SceneFader.ImgFader, loading = s.SceneFader.ImgLoadingScene;
        // Half a second in, the opening fade is partway: alpha is between 0.06 and 0.8, and the
        // loading image is still hidden.
        Play.Frames(0.5f);
        Assert.InRange(fader.color.a, 0.06f, 0.8f);
        Assert.False(loading.gameObject.activeSelf);
        // By 3.5 s the fade-in is over and the fader image is switched off.
        Play.Frames(3f);
        Assert.False(fader.enabled);

        string loaded = null;
        // The handler records the loaded scene's name; it is removed again before the asserts so
        // this static event does not fire into later tests.
        System.Action<Scene> onLoaded = scene => loaded = scene.name;
        SceneManager.sceneLoaded += onLoaded;
        s.SceneFader.FncLoadScene(Scenes.Scene2);
        // 2.5 s after the request the screen is fully black and the loading image is up, but no
        // load has been reported yet.
        Play.Frames(2.5f);
        Assert.True(fader.enabled && fader.color.a == 1f && loading.gameObject.activeSelf);
        // The loading image spins: the z part of its rotation differs after another 0.1 s.
        Quaternion turned = loading.transform.rotation;
        Play.Frames(0.1f);
        Assert.NotEqual(turned.z, loading.transform.rotation.z);
        Assert.Null(loaded);
        // By 3.1 s after the request the load has been reported as Scene2.
        Play.Frames(0.5f);
        SceneManager.sceneLoaded -= onLoaded;
        Assert.Equal(Scenes.Scene2, loaded);
        // Both objects of the old scene compare false, the engine's test for destroyed objects.
        Assert.False(s.SceneFader || s.ScManager);

        // A scene that loads in half a second still waits for the fade to black.
        s = Play.Scene();
        Play.Frames(3f);
        // With a 0.5 s load, the old SceneFader is checked at 1 s, before the black screen seen at
        // 2.5 s in the first part, and again at 2.5 s.
        SceneManager.AsyncLoadSeconds = 0.5f;
        s.SceneFader.FncLoadScene(Scenes.Scene2);
        Play.Frames(1f);
        bool shownWhileFading = s.SceneFader;
        Play.Frames(1.5f);
        // Set back before the asserts so a failing assert cannot leave the short load time in
        // place.
        SceneManager.AsyncLoadSeconds = 3f;
        Assert.True(shownWhileFading);
        Assert.False(s.SceneFader);
    }

    [Fact]
    public void ScreenTransitionCallsBackOnceAtBlackThenClears()
    {
        Play.Scene();
        // The transitioner is built by hand: the fader image is child 0, the loading image is
        // child 1, and the root gets an Image too; only the loading image is assigned, from child
        // 1.
        GameObject root = Ui("ScreenTransitioner");
        Image fader = Ui("Img_Fader", root.transform).AddComponent<Image>();
        Ui("Img_Loading", root.transform).AddComponent<Image>();
        root.AddComponent<Image>();
        ScreenTransitioner transitioner = root.AddComponent<ScreenTransitioner>();
        transitioner.ImgLoading = root.transform.GetChild(1).GetComponent<Image>();
        root.SetActive(true);
        // Once the root is active the fader child is hidden.
        Assert.False(fader.gameObject.activeSelf);

        int calls = 0;
        // Started with false, the callback has not run after 1 s. The second start, with true,
        // runs its callback when the fader alpha is 1, and 6 s later the fader is hidden and off.
        // As calls ends at 1 and alphaAtCall at 1, the first callback never ran.
        transitioner.FncStartScreenTransition(() => calls++, false);
        Play.Frames(1f);
        Assert.Equal(0, calls);
        float alphaAtCall = 0f;
        transitioner.FncStartScreenTransition(() => { calls++; alphaAtCall = fader.color.a; }, true);
        Play.Frames(6f);
        Assert.Equal(1, calls);
        Assert.Equal(1f, alphaAtCall);
        Assert.False(fader.gameObject.activeSelf || fader.enabled);
    }

    /// <summary>
    /// Image plus UiFader on one node named after its clock, with clock and ending set before
    /// activation.
    /// </summary>
    static UiFader Fader(UiFader.TimerTypes timer, UiFader.DestroyMethods method)
    {
        GameObject go = Ui("Img_" + timer);
        go.AddComponent<Image>();
        UiFader fader = go.AddComponent<UiFader>();
        fader.TimerType = timer;
        fader.DestroyMethod = method;
        go.SetActive(true);
        return fader;
    }

    [Fact]
    public void UiFaderFadesOnItsClockThenHidesAndRestoresOnEnable()
    {
        Play.Scene();
        UiFader scaled = Fader(UiFader.TimerTypes.Scaled, UiFader.DestroyMethods.Hide), unscaled = Fader(UiFader.TimerTypes.Unscaled, UiFader.DestroyMethods.Hide);
        // With timeScale 0, at 0.5 s the scaled fader is still opaque while the unscaled one is
        // partway, alpha 0.1 to 0.9.
        Time.timeScale = 0f;
        Play.Frames(0.5f);
        Assert.Equal(1f, scaled.GetComponent<Image>().color.a);
        Assert.InRange(unscaled.GetComponent<Image>().color.a, 0.1f, 0.9f);
        // After 3.5 s the unscaled fader has hidden its object without destroying it: activeSelf
        // is false, but the component still compares true.
        Play.Frames(3f);
        Assert.False(unscaled.gameObject.activeSelf);
        Assert.True(unscaled);
        // Reactivating the object restores full white.
        unscaled.gameObject.SetActive(true);
        Assert.Equal(Color.white, unscaled.GetComponent<Image>().color);
        // Set back so later tests run at normal speed.
        Time.timeScale = 1f;
    }

    [Fact]
    public void UiFaderSetToDestroyDestroysItsObject()
    {
        Play.Scene();
        UiFader fader = Fader(UiFader.TimerTypes.Scaled, UiFader.DestroyMethods.Destroy);
        // After 4 s the Destroy ending has removed the whole object, which then compares false.
        Play.Frames(4f);
        Assert.False(fader.gameObject);
    }

    static ImgRainEffect Rain(GameScene s, AudioClip thunder)
    {
        GameObject go = Ui("Img_Rain");
        go.AddComponent<RawImage>();
        go.AddComponent<AudioSource>();
        ImgRainEffect rain = go.AddComponent<ImgRainEffect>();
        rain.SoundThunder = thunder;
        // Equal bounds make each range fixed: a 2 s dry spell, 4 s of rain and a 1 s thunder gap.
        // The rain pref is set to 1 so the effect runs.
        rain.RainStopTimeRange = new Vector2(2f, 2f);
        rain.RainfallTimeRange = new Vector2(4f, 4f);
        rain.ThunderTimeGap = new Vector2(1f, 1f);
        go.SetActive(true);
        PlayerPrefs.SetInt(Prefs.TglRain, 1);
        return rain;
    }

    [Fact]
    public void RainHasADrySpellAFallWithThunderAndAFadeOut()
    {
        GameScene s = Play.Started();
        var thunder = new AudioClip();
        ImgRainEffect rain = Rain(s, thunder);
        RawImage img = rain.GetComponent<RawImage>();
        AudioSource audio = rain.GetComponent<AudioSource>();
        // At 1.9 s it is still dry, silent and transparent; at 2.5 s, half a second into the fall,
        // the sound plays, alpha is above 0.3 and uvRect.y has moved, with no thunder yet.
        Play.Frames(1.9f);
        Assert.False(audio.isPlaying || img.color.a > 0f);
        Play.Frames(0.6f);
        Assert.True(audio.isPlaying && img.enabled && img.color.a > 0.3f && img.uvRect.y > 0f);
        Assert.Null(audio.LastOneShot);
        // By 3.1 s, one gap into the fall, the thunder clip has played; by 3.7 s the image has
        // faded fully in to white.
        Play.Frames(0.6f);
        Assert.Same(thunder, audio.LastOneShot);
        Play.Frames(0.6f);
        Assert.Equal(Color.white, img.color);
        // At 7.7 s, past the end of the fall at 6 s, the sound is stopped at volume 0 and the
        // image is off.
        Play.Frames(4f);
        Assert.False(audio.isPlaying || img.enabled);
        Assert.Equal(0f, audio.volume);
    }

    [Fact]
    public void RainSwitchedOffResetsToAFullSizeRectAndStopsTheSound()
    {
        GameScene s = Play.Started();
        ImgRainEffect rain = Rain(s, null);
        RawImage img = rain.GetComponent<RawImage>();
        AudioSource audio = rain.GetComponent<AudioSource>();
        // At 3 s, one second into the fall, the rain sound plays.
        Play.Frames(3f);
        Assert.True(audio.isPlaying && audio.volume > 0f);
        // Switching the pref off takes effect within one frame: image off, sound stopped at volume
        // 0, color back to InitialColor and uvRect back to 0, 0, 1, 1.
        PlayerPrefs.SetInt(Prefs.TglRain, 0);
        Play.Frames(1f / 60f);
        Assert.False(img.enabled || audio.isPlaying);
        Assert.Equal(0f, audio.volume);
        Assert.Equal(rain.InitialColor, img.color);
        Assert.Equal(new[] { 0f, 0f, 1f, 1f }, new[] { img.uvRect.x, img.uvRect.y, img.uvRect.width, img.uvRect.height });
        // Switched on again, 2.5 s exceeds the 2 s dry spell, and the rain shows and scrolls again
        // at full width.
        PlayerPrefs.SetInt(Prefs.TglRain, 1);
        Play.Frames(2.5f);
        Assert.True(img.enabled && img.uvRect.y > 0f);
        Assert.Equal(1f, img.uvRect.width);
    }

    [Fact]
    public void TimersRunOnceOnTheirOwnClock()
    {
        Play.Scene();
        TimerManager timers = GenericSingleton<TimerManager>.Instance;
        int scaledCalls = 0, unscaledCalls = 0;
        // With time frozen, the scaled 0.5 s timer has not fired after 1 s; the unscaled one has
        // not fired at 0.4 s and has fired exactly once by 1.4 s.
        Time.timeScale = 0f;
        timers.FncCustomScaledTimer(() => scaledCalls++, 0.5f);
        Play.Frames(1f);
        Assert.Equal(0, scaledCalls);
        timers.FncCustomUnScaledTimer(() => unscaledCalls++, 0.5f);
        Play.Frames(0.4f);
        Assert.Equal(0, unscaledCalls);
        Play.Frames(1f);
        Assert.Equal(1, unscaledCalls);
        Time.timeScale = 1f;
        // Back at normal speed, a new scaled timer brings the scaled count to one within a second.
        timers.FncCustomScaledTimer(() => scaledCalls++, 0.5f);
        Play.Frames(1f);
        Assert.Equal(1, scaledCalls);
    }

    [Fact]
    public void TouchAxesEaseTowardTheButtonsAndBackOnRelease()
    {
        Play.Scene();
        GameObject go = Ui("TouchInput");
        TouchInputManager touch = go.AddComponent<TouchInputManager>();
        go.SetActive(true);
        // In these numbers the second argument acts as the target and the third as the rate per
        // second: after 0.25 s Vertical is 2 × 0.25 = 0.5 on its way to 1, and Horizontal has
        // reached −1, since 4 × 0.25 = 1. Jump stays 0 though Fire1 is held.
        touch.FncRace(true, 1f, 2f, "Vertical");
        touch.FncSteerLeft(true, -1f, 4f, "Horizontal");
        Input.Set("Fire1", true);
        Play.Frames(0.25f);
        Assert.Equal(0.5f, touch.GetAxis("Vertical"), 2);
        Assert.Equal(-1f, touch.GetAxis("Horizontal"), 2);
        Assert.Equal(0f, touch.GetAxis("Jump"));
        // After the swap, 1 s brings Vertical from 0.5 to −1 (1.5 at 2 per second takes 0.75 s)
        // and Horizontal from −1 to 1 (2 at 4 per second takes 0.5 s).
        touch.FncRace(false, 1f, 2f, "Vertical");
        touch.FncReverse(true, -1f, 2f, "Vertical");
        touch.FncSteerLeft(false, -1f, 4f, "Horizontal");
        touch.FncSteerRight(true, 1f, 4f, "Horizontal");
        Play.Frames(1f);
        Assert.Equal(-1f, touch.GetAxis("Vertical"), 2);
        Assert.Equal(1f, touch.GetAxis("Horizontal"), 2);
        // Releasing Fire1 sends both axes back toward 0 at the same rates, though reverse and
        // steer right were never released: −1 + 2 × 0.25 = −0.5 and 1 − 4 × 0.25 = 0.
        Input.Set("Fire1", false);
        Play.Frames(0.25f);
        Assert.Equal(-0.5f, touch.GetAxis("Vertical"), 2);
        Assert.Equal(0f, touch.GetAxis("Horizontal"), 2);
    }

    [Fact]
    public void TouchDragTurnsTheViewWithinTheLevelLimits()
    {
        GameScene s = Play.Scene();
        // Level 0's start rotation is turned 90° about up, so the player begins facing +x.
        s.Levels.transform.GetChild(0).GetComponent<LevelHandler>().PlayerPos.rotation = Quaternion.Euler(0f, 90f, 0f);
        s.Map.FncBtnPress(s.LevelButtons[0]);
        s.ScManager.FncStartLevel();
        GameObject pad = Ui("TouchPad");
        TouchPad touchPad = pad.AddComponent<TouchPad>();
        pad.SetActive(true);
        Play.Frames(1f / 60f);
        Assert.True(Vector3.right == s.Player.transform.forward);
        // A drag of (200, 100) turns yaw by +10° and pitch by −5°: one degree per 20 pixels, with
        // vertical inverted.
        touchPad.OnDrag(new PointerEventData { delta = new Vector2(200f, 100f) });
        Play.Frames(1f / 60f);
        Assert.True(Quaternion.Euler(-5f, 100f, 0f) * Vector3.forward == s.Player.transform.forward);
        // At that ratio this drag would reach yaw 200° and pitch 95°; the expected 135° and 20°
        // are the limits the view is held to.
        touchPad.OnDrag(new PointerEventData { delta = new Vector2(2000f, -2000f) });
        Play.Frames(1f / 60f);
        Assert.True(Quaternion.Euler(20f, 135f, 0f) * Vector3.forward == s.Player.transform.forward);
        // Going back to the map and starting again restores the start facing.
        s.ScManager.FncBackToMap();
        s.ScManager.FncStartLevel();
        Play.Frames(1f / 60f);
        Assert.True(Vector3.right == s.Player.transform.forward);
    }

    [Fact]
    public void BreathingPlaysItsClipsOnThePlayersSource()
    {
        GameScene s = Play.Started();
        AudioSource source = s.Player.AddComponent<AudioSource>();
        PlayerHandler breath = s.Player.AddComponent<PlayerHandler>();
        breath.SoundInhale = new AudioClip();
        breath.SoundExhale = new AudioClip();
        Play.Frames(1f / 60f);
        // Each call plays its clip as a one-shot on the AudioSource added to the player.
        breath.FncInhale();
        Assert.Same(breath.SoundInhale, source.LastOneShot);
        breath.FncExhale();
        Assert.Same(breath.SoundExhale, source.LastOneShot);
    }

    [Fact]
    public void EachClickFiresOneBulletCopyAtTheWeapon()
    {
        Play.Scene();
        GameObject weapon = GameScene.Node("Weapon", null, new Vector3(1f, 2f, 3f));
        WeaponHandler handler = weapon.AddComponent<WeaponHandler>();
        handler.Bullet = GameScene.Node("Bullet", weapon.transform, Vector3.zero, Tags.BulletPlayer);
        handler.Bullet.SetActive(false);
        weapon.SetActive(true);
        // Holding the button for 0.5 s and then pressing once more for one frame yields two
        // bullets, so a held button fires once; both copies sit at the weapon's (1, 2, 3).
        Input.Set(KeyCode.Mouse0, true);
        Play.Frames(0.5f);
        Input.Set(KeyCode.Mouse0, false);
        Play.Frames(1f / 60f);
        Input.Set(KeyCode.Mouse0, true);
        Play.Frames(1f / 60f);
        Input.Set(KeyCode.Mouse0, false);
        GameObject[] bullets = GameObject.FindGameObjectsWithTag(Tags.BulletPlayer);
        Assert.Equal(2, bullets.Length);
        Assert.All(bullets, b => Assert.Equal(weapon.transform.position, b.transform.position));
    }

    [Fact]
    public void ObjectRotateTurnsAtItsSpeedAboutItsAxis()
    {
        Play.Scene();
        GameObject go = GameScene.Node("Spinner", null, Vector3.zero);
        go.AddComponent<ObjectRotate>().RotateAxis = Vector3.up;
        go.SetActive(true);
        // Only the axis is set, so the test expects 20° per second by default.
        Play.Frames(1f);
        Assert.True(Quaternion.AngleAxis(20f, Vector3.up) * Vector3.forward == go.transform.forward);
    }

    [Fact]
    public void DebugKeyPansTheRtsCameraTowardTheLevelButton()
    {
        GameScene s = Play.Scene();
        // Two levels are unlocked for Scene1.
        PlayerPrefs.SetInt(Scenes.Scene1 + Prefs.TotalLevelsUnlocked, 2);
        Test debug = s.Canvas.AddComponent<Test>();
        debug.RtsCamera = s.RtsCamera.transform;
        debug.LevelBtnsHolder = s.LevelButtons[0].transform.parent;
        // After half a second of T the camera is partway, x within 50 to 99.9 at height 50; 2.1 s
        // later x has grown and stays put over the next 0.5 s, so the pan has ended.
        Input.Set(KeyCode.T, true);
        Play.Frames(0.5f);
        Input.Set(KeyCode.T, false);
        float x = s.RtsCamera.transform.position.x;
        Assert.InRange(x, 50f, 99.9f);
        Assert.Equal(50f, s.RtsCamera.transform.position.y);
        Play.Frames(2.1f);
        float stopped = s.RtsCamera.transform.position.x;
        Play.Frames(0.5f);
        Assert.True(stopped > x && stopped == s.RtsCamera.transform.position.x);

        // With CurrentLevel 1 the same key brings x to 0, checked to one decimal place.
        debug.CurrentLevel = 1;
        Input.Set(KeyCode.T, true);
        Play.Frames(2f);
        Input.Set(KeyCode.T, false);
        Assert.Equal(0f, s.RtsCamera.transform.position.x, 1);
    }
}
