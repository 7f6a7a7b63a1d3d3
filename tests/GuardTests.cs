/*
 * xUnit tests that drive guard behaviour through the Play helpers. Each test loads a fresh mission
 * scene, steps frames at 60 per second, and then reads the guard's EnemyAi state, its Animator
 * parameters, its map marker sprite and its transform. The Animator parameters are looked up
 * through HashIds. Anim, Visits and AlertedPatrol hold setup that several tests share.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GuardTests
{
    /// <summary>
    /// Finds HashIds on the object tagged GameController and hands back the guard's Animator. The
    /// ids are the parameter keys passed to animator.GetBool and GetFloat.
    /// </summary>
    static Animator Anim(EnemyAi guard, out HashIds ids)
    {
        ids = GameObject.FindGameObjectWithTag(Tags.GameController).GetComponent<HashIds>();
        return guard.GetComponent<Animator>();
    }

    [Fact]
    public void GuardThatSeesThePlayerTurnsAlertAimsAndShoots()
    {
        GameScene s = Play.Started();
        EnemyAi guard = s.StationaryGuards[0];
        Animator animator = Anim(guard, out HashIds ids);
        // Six frames are enough for the first stationary guard of level 0 to see the freshly
        // placed player.
        Play.Frames(0.1f);
        Assert.True(guard.IsPlayerInSight && guard.EnumEnemyState == EnemyAi.EnemyStates.Alert);
        Assert.Equal("Alert", guard.GetComponent<MapMarker>().Marker.sprite.name);
        // Steps up to 600 frames, which is ten seconds, and stops as soon as either pose flag is
        // set.
        for (int i = 0; i < 600 && !animator.GetBool(ids.BoolCrouching) && !animator.GetBool(ids.BoolShooting); i++) Play.Frames(1f / 60f);
        // The XOR requires exactly one of crouching and shooting, never both.
        Assert.True(animator.GetBool(ids.BoolCrouching) ^ animator.GetBool(ids.BoolShooting));
        Vector3 toPlayer = s.Player.transform.position - guard.transform.position;
        // The height difference is dropped so only horizontal facing is compared. Forward must lie
        // within 0.1 of the unit direction to the player.
        toPlayer.y = 0f;
        Assert.True((guard.transform.forward - toPlayer.normalized).magnitude < 0.1f);

        // Calls the animation event directly. The first bullet must appear at BulletSpawner, and
        // the spawner's first child must be active afterwards.
        guard.EventShootBullet();
        GameObject bullet = GameObject.FindGameObjectWithTag(Tags.BulletEnemy);
        Assert.Equal(guard.BulletSpawner.position, bullet.transform.position);
        Assert.True(guard.BulletSpawner.GetChild(0).gameObject.activeSelf);
        guard.EventShootBullet();
        guard.EventShootBullet();
        guard.EventShootBullet();
        Assert.Equal(3, GameObject.FindGameObjectsWithTag(Tags.BulletEnemy).Length);

        // Stopping the mission and hiding the player must, within one frame, clear sight and
        // return the guard and its marker to Casual.
        s.ScManager.IsMissionStarted = false;
        s.Player.SetActive(false);
        Play.Frames(1f / 60f);
        Assert.True(!guard.IsPlayerInSight && guard.EnumEnemyState == EnemyAi.EnemyStates.Casual);
        Assert.Equal("Casual", guard.GetComponent<MapMarker>().Marker.sprite.name);

        // A guard with only an Animation keeps aiming when its shooting pose comes due.
        s = Play.Scene();
        // Builds an extra stationary guard under level 0's enemy holder and swaps its Animator for
        // a legacy Animation. Object.Destroy is deferred to the end of the frame, so a frame
        // passes before the level is started.
        EnemyAi legacy = GameScene.Guard(s.Levels.transform.GetChild(0).GetComponent<LevelHandler>().Enemy.transform, new Vector3(5f, 0f, 30f), EnemyAi.EnemyTypes.Stationary);
        Object.Destroy(legacy.GetComponent<Animator>());
        legacy.gameObject.AddComponent<Animation>();
        Play.Frames(1f / 60f);
        s.Map.FncBtnPress(s.LevelButtons[0]);
        s.ScManager.FncStartLevel();
        Play.Frames(6f);
        Assert.Equal(EnemyAi.EnemyStates.Alert, legacy.EnumEnemyState);
    }

    /// <summary>
    /// Records the order in which the guard comes within 2 units of each route point, measured
    /// horizontally. A point equal to the last entry is not added again, so lingering on a point
    /// counts once.
    /// </summary>
    static List<int> Visits(EnemyAi guard, float seconds)
    {
        var visits = new List<int>();
        for (int f = 0; f < seconds * 60f; f++)
        {
            Play.Frames(1f / 60f);
            for (int i = 0; i < guard.Route.childCount; i++)
            {
                Vector3 d = guard.Route.GetChild(i).position - guard.transform.position;
                // Squared horizontal distance is compared with 4. For example, d = (1.5, 3, 1.2)
                // gives 2.25 + 1.44 = 3.69, which counts.
                if (d.x * d.x + d.z * d.z < 4f && (visits.Count == 0 || visits[visits.Count - 1] != i)) visits.Add(i);
            }
        }
        return visits;
    }

    [Fact]
    public void PatrolRoutesLoopOrReverse()
    {
        // Loop goes round 0,1,2,3 and back to 0. Reverse bounces 0 to 3 and back. Only the first
        // order.Length visits in nine seconds at speed 8 are compared.
        foreach (var (method, order) in new[] { (EnemyAi.RouteFollowMethods.Loop, new[] { 0, 1, 2, 3, 0, 1 }), (EnemyAi.RouteFollowMethods.Reverse, new[] { 0, 1, 2, 3, 2, 1, 0, 1 }) })
        {
            GameScene s = Play.Started();
            EnemyAi guard = s.PatrolGuards[0];
            guard.EnumRouteFollowMethod = method;
            guard.WalkSpeed = 8f;
            Assert.Equal(order, Visits(guard, 9f).Take(order.Length));
        }

        // A Rigidbody guard covers the same ground in a second at 30 and at 120 frames a second.
        var walked = new List<float>();
        foreach (int fps in new[] { 30, 120 })
        {
            EnemyAi guard = Play.Started().PatrolGuards[0];
            guard.WalkSpeed = 2f;
            Vector3 from = guard.transform.position;
            // Steps one simulated second in 30 or 120 steps. The distance walked must agree within
            // 10% between the two frame rates.
            for (int f = 0; f < fps; f++) EngineLoop.Step(1f / fps);
            walked.Add(Vector3.Distance(from, guard.transform.position));
        }
        Assert.InRange(walked[1] / walked[0], 0.9f, 1.1f);
    }

    [Fact]
    public void HybridIdlesThreeToNineSecondsAtEachPoint()
    {
        // Three seeds vary the random idle time.
        for (int seed = 1; seed <= 3; seed++)
        {
            GameScene s = Play.Started(seed);
            EnemyAi guard = s.PatrolGuards[0];
            guard.EnumEnemyType = EnemyAi.EnemyTypes.Hybrid;
            Animator animator = Anim(guard, out HashIds ids);
            // The guard gets two frames to stop at its first point before idle frames are counted.
            Play.Frames(2f / 60f);
            int idle = 0;
            while (animator.GetFloat(ids.FltSpeed) == 0f && idle < 1000)
            {
                Play.Frames(1f / 60f);
                idle++;
            }
            // Idle frames are converted to seconds, with a few frames of slack around 3 to 9. For
            // example, 240 frames is 4 seconds and passes.
            Assert.InRange(idle / 60f, 2.95f, 9.05f);
            Assert.Equal(0.5f, animator.GetFloat(ids.FltSpeed));
        }
    }

    [Fact]
    public void StationaryGuardTurnsInPlaceAndRandomPatrolWanders()
    {
        // Selects level 0 and sets IsMissionStarted directly instead of calling FncStartLevel. A
        // fixed 0.5 second think time and speed 400 make the wanderer's move over six seconds
        // unmistakable.
        GameScene s = Play.Scene();
        s.ScManager.FncSelectLevel(0);
        EnemyAi stationary = s.StationaryGuards[0], wanderer = s.PatrolGuards[0];
        wanderer.EnumEnemyType = EnemyAi.EnemyTypes.RandomPatrol;
        wanderer.TimeThink = new Vector2(0.5f, 0.5f);
        wanderer.WalkSpeed = wanderer.RunSpeed = 400f;
        s.ScManager.IsMissionStarted = true;
        Vector3 stationaryAt = stationary.transform.position, wandererAt = wanderer.transform.position;
        Quaternion facing = stationary.transform.rotation;
        Play.Frames(6f);
        Assert.Equal(stationaryAt, stationary.transform.position);
        // Only the y component of the rotation quaternion is compared, so a turn about the
        // vertical axis is enough to pass.
        Assert.NotEqual(facing.y, stationary.transform.rotation.y);
        Assert.True(Vector3.Distance(wandererAt, wanderer.transform.position) > 1f);
    }

    /// <summary>
    /// The arrange step runs before the level is selected and started, so any walls, cover points
    /// or settings it adds are in place. The guard is then forced to see the player and gets two
    /// frames to react.
    /// </summary>
    static EnemyAi AlertedPatrol(int seed, System.Action<GameScene, EnemyAi> arrange)
    {
        GameScene s = Play.Scene(seed);
        EnemyAi guard = s.PatrolGuards[0];
        arrange(s, guard);
        s.ScManager.FncSelectLevel(0);
        s.ScManager.FncStartLevel();
        guard.FncPlayerInSight();
        Play.Frames(2f / 60f);
        return guard;
    }

    [Fact]
    public void GuardWithoutCoverTurnsStationaryOnlyWithAClearLine()
    {
        // A guard with no cover and a clear line to the player turns Stationary.
        EnemyAi turned = AlertedPatrol(1, (s, g) => { });
        Assert.Equal(EnemyAi.EnemyTypes.Stationary, turned.EnumEnemyType);
        // It takes shooting poses, and a restart makes it the patrol guard it spawned as.
        Animator animator = Anim(turned, out HashIds ids);
        for (int i = 0; i < 600 && !animator.GetBool(ids.BoolCrouching) && !animator.GetBool(ids.BoolShooting); i++) Play.Frames(1f / 60f);
        Assert.True(animator.GetBool(ids.BoolCrouching) ^ animator.GetBool(ids.BoolShooting));
        // A restart through the singleton ScManager must restore the type the guard spawned with.
        GenericSingleton<ScManager>.Instance.FncStartLevel();
        Assert.Equal(EnemyAi.EnemyTypes.Patrol, turned.EnumEnemyType);
        // A 10 by 30 by 1 wall between the guard and the player keeps it Patrol.
        Assert.Equal(EnemyAi.EnemyTypes.Patrol, AlertedPatrol(1, (s, g) => Play.Wall(new Vector3(-15f, 5f, 30f), new Vector3(10f, 30f, 1f))).EnumEnemyType);
        // Standing at y = 10, the guard's sight ray leaves from 11.6: under a ledge that a ray from 21.6 would hit.
        Assert.Equal(EnemyAi.EnemyTypes.Stationary, AlertedPatrol(1, (s, g) =>
        {
            g.transform.position += new Vector3(0f, 10f, 0f);
            // This pillar spans y = 16 to 40, so a ray at 11.6 passes below it while one at 21.6
            // would be blocked.
            Play.Wall(new Vector3(-27f, 28f, 54f), new Vector3(2f, 24f, 2f));
        }).EnumEnemyType);
    }

    [Fact]
    public void AlertedGuardHeadsForClosestOrRandomCover()
    {
        // Collects, for each cover method, the set of cover indices reached across six seeds.
        var chosen = new Dictionary<EnemyAi.TakingCoverMethods, HashSet<int>>();
        foreach (EnemyAi.TakingCoverMethods method in new[] { EnemyAi.TakingCoverMethods.ClosestCoverPoint, EnemyAi.TakingCoverMethods.RandomCoverPoint })
        {
            chosen[method] = new HashSet<int>();
            for (int seed = 1; seed <= 6; seed++)
            {
                Transform covers = null;
                // covers is assigned inside the arrange lambda and captured, so the cover
                // positions can be checked after the run.
                EnemyAi guard = AlertedPatrol(seed, (s, g) =>
                {
                    covers = GameScene.Node("Covers", null, Vector3.zero).transform;
                    // Four cover points are placed. Index 1, at (-36, 0, 55), is the one the
                    // closest method must choose.
                    foreach (Vector3 p in new[] { new Vector3(-30f, 0f, 80f), new Vector3(-36f, 0f, 55f), new Vector3(-50f, 0f, 80f), new Vector3(-5f, 0f, 85f) })
                        GameScene.Node(Tags.CoverPoint, covers, p);
                    g.CanCover = true;
                    g.CoverPointsHolder = covers;
                    g.EnumTakingCoverMethod = method;
                    g.RunSpeed = 10f;
                });
                Play.Frames(8f);
                // Single fails if no cover point, or more than one, lies within 3 units after
                // eight seconds at run speed 10.
                int near = Enumerable.Range(0, 4).Single(i => Vector3.Distance(covers.GetChild(i).position, guard.transform.position) < 3f);
                Assert.Equal(EnemyAi.EnemyTypes.Stationary, guard.EnumEnemyType);
                chosen[method].Add(near);
            }
        }
        // ClosestCoverPoint must reach only index 1 on every seed. RandomCoverPoint must reach at
        // least two different points.
        Assert.Equal(new[] { 1 }, chosen[EnemyAi.TakingCoverMethods.ClosestCoverPoint]);
        Assert.True(chosen[EnemyAi.TakingCoverMethods.RandomCoverPoint].Count > 1);
    }

    [Fact]
    public void SightNeedsThePlayerInTheTriggerWithNothingBetween()
    {
        GameScene s = Play.Started();
        Play.Frames(0.1f);
        // At the start of level 0 the stationary guard sees the player and the patrol guard does
        // not.
        Assert.True(s.StationaryGuards[0].IsPlayerInSight);
        Assert.False(s.PatrolGuards[0].IsPlayerInSight);

        s = Play.Scene();
        // The wall is built before the level starts, and it must keep the stationary guard from
        // seeing the player for half a second.
        Play.Wall(new Vector3(0f, 5f, 15f), new Vector3(10f, 30f, 1f));
        s.Map.FncBtnPress(s.LevelButtons[0]);
        s.ScManager.FncStartLevel();
        Play.Frames(0.5f);
        Assert.False(s.StationaryGuards[0].IsPlayerInSight);
    }
}
