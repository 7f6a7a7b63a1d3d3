/*
 * Builds the whole mission scene in code and keeps direct references to the objects the host
 * drives. Build makes each root through Node with no parent, so the root starts inactive and no
 * script on it or below it wakes while components are added and their fields filled in. BuildLevel
 * runs once per level index and calls Guard twice, storing the two results at that index in
 * PatrolGuards and StationaryGuards. Only Build's final loop switches the roots on, which is when
 * Awake and OnEnable run.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The mission scene as the engine would load it: every object is created inactive, its fields are
/// set, then the roots are shown in an order that lets each script find what it looks up.
/// </summary>
public class GameScene
{
    public GameObject Player, RtsCamera, IntroCamera, PlayerDeadCamera, GameController, Levels, Canvas, Fader;
    public ScManager ScManager;
    public UiLevelManager Map;
    public SceneFader SceneFader;
    public Button[] LevelButtons = new Button[2];
    public EnemyAi[] PatrolGuards = new EnemyAi[2], StationaryGuards = new EnemyAi[2];

    /// <summary>
    /// A parentless object is switched off at once, so every root waits for Build's last loop,
    /// while a child keeps its own active flag and follows its root. The position is set after
    /// parenting and is a world position, so Btn_Level1, given (100, 0, 0), sits at x 100 wherever
    /// its holder is.
    /// </summary>
    public static GameObject Node(string name, Transform parent, Vector3 position, string tag = "Untagged", bool ui = false)
    {
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.tag = tag;
        if (parent) go.transform.SetParent(parent);
        else go.SetActive(false);
        go.transform.position = position;
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        return box;
    }

    public static GameScene Build()
    {
        var s = new GameScene();
        s.Player = Node("Player", null, Vector3.zero, Tags.Player);
        Box(s.Player, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f));
        s.Player.AddComponent<FPSController>();
        s.Player.AddComponent<DamageHandler>();
        s.RtsCamera = Node("RtsCamera", null, new Vector3(0f, 50f, -40f), Tags.RtsCamera);
        s.IntroCamera = Node("IntroCamera", null, Vector3.zero, Tags.IntroCamera);
        s.PlayerDeadCamera = Node("PlayerDeadCamera", null, Vector3.zero, Tags.PlayerDeadCamera);
        s.PlayerDeadCamera.AddComponent<ObjectFollower>().enabled = false;

        s.Levels = Node("Levels", null, Vector3.zero);
        for (int i = 0; i < 2; i++) BuildLevel(s, i);

        s.GameController = Node("GameController", null, Vector3.zero, Tags.GameController);
        s.GameController.AddComponent<HashIds>();
        s.ScManager = s.GameController.AddComponent<ScManager>();
        s.ScManager.Levels = s.Levels.transform;
        s.GameController.AddComponent<UiManager>();
        PoolingManager pool = s.GameController.AddComponent<PoolingManager>();
        // Switched off at once so the template never counts as a fired bullet, because a tag
        // search finds only active objects.
        pool.EnemyBullet = Node("EnemyBullet", s.GameController.transform, Vector3.zero, Tags.BulletEnemy);
        pool.EnemyBullet.SetActive(false);
        // Must be set before GameController wakes, since PoolingManager's Awake reads it then and
        // makes that many copies, here 3.
        pool.EnemyBulletPoolSize = 3;

        s.Canvas = Node("Canvas_SelectLevel", null, Vector3.zero, ui: true);
        GameObject holder = Node("LevelButtonHolder", s.Canvas.transform, Vector3.zero, ui: true);
        for (int i = 0; i < 2; i++)
        {
            GameObject btn = Node("Btn_Level" + i, holder.transform, new Vector3(i * 100f, 0f, 0f), ui: true);
            s.LevelButtons[i] = btn.AddComponent<Button>();
            // MapStatus in Program relies on this order: child 0 marks completed, child 1 open,
            // child 2 locked.
            foreach (string status in new[] { "Img_Completed", "Img_Open", "Img_Locked" })
                Node(status, btn.transform, btn.transform.position, ui: true).AddComponent<Image>();
        }
        s.Map = s.Canvas.AddComponent<UiLevelManager>();
        s.Map.LevelButtonHolder = holder.transform;
        s.Map.RtsCameraTransform = s.RtsCamera.transform;

        s.Fader = Node(Names.PnlSceneFader, null, Vector3.zero, ui: true);
        Node("Img_Fader", s.Fader.transform, Vector3.zero, ui: true).AddComponent<Image>().color = Color.black;
        Node("Img_LoadingScene", s.Fader.transform, Vector3.zero, ui: true).AddComponent<Image>();
        s.SceneFader = s.Fader.AddComponent<SceneFader>();

        // Each SetActive(true) wakes that root's behaviours in the order they were added, then its
        // children's, before the next root turns on. So HashIds on GameController has its ids
        // before any guard under Levels wakes.
        foreach (GameObject root in new[] { s.Player, s.RtsCamera, s.IntroCamera, s.PlayerDeadCamera, s.GameController, s.Levels, s.Canvas, s.Fader })
            root.SetActive(true);
        return s;
    }

    /// <summary>Level i lies 100 units along x: the player stands 10 up at its origin, a patrol guard walks a small square route
    /// to its left and a stationary guard stands 30 ahead, close enough to see the player.</summary>
    static void BuildLevel(GameScene s, int i)
    {
        // Level 1 lies at x 100, so its PlayerPos is at (100, 10, 0) and its stationary guard at
        // (100, 0, 30).
        Vector3 o = new Vector3(i * 100f, 0f, 0f);
        GameObject level = Node("Level" + i, s.Levels.transform, o);
        LevelHandler handler = level.AddComponent<LevelHandler>();
        handler.IntroCameraPos = Node("IntroCameraPos", level.transform, o + new Vector3(0f, 20f, -30f)).transform;
        handler.PlayerPos = Node("PlayerPos", level.transform, o + new Vector3(0f, 10f, 0f)).transform;
        PlayerLevelPosHandler limits = handler.PlayerPos.gameObject.AddComponent<PlayerLevelPosHandler>();
        limits.HorizontalLimits = new Vector2(-45f, 45f);
        limits.VerticalLimits = new Vector2(-20f, 20f);
        handler.Enemy = Node("Enemy", level.transform, o);

        Transform route = Node("Route", level.transform, o).transform;
        // The four corners of a 4 by 4 square, from x -30 to -26 and z 60 to 64 off the level's
        // origin; the first corner is where the patrol guard starts.
        foreach (Vector3 p in new[] { new Vector3(-30f, 0f, 60f), new Vector3(-30f, 0f, 64f), new Vector3(-26f, 0f, 64f), new Vector3(-26f, 0f, 60f) })
            Node("Point", route, o + p);
        s.PatrolGuards[i] = Guard(handler.Enemy.transform, o + new Vector3(-30f, 0f, 60f), EnemyAi.EnemyTypes.Patrol);
        s.PatrolGuards[i].Route = route;
        s.StationaryGuards[i] = Guard(handler.Enemy.transform, o + new Vector3(0f, 0f, 30f), EnemyAi.EnemyTypes.Stationary);
        // Facing -z turns the guard at z 30 toward PlayerPos at z 0. Its bullet spawner was placed
        // 0.5 toward +z before this turn, follows the rotation and ends up 0.5 in front of it.
        s.StationaryGuards[i].transform.rotation = Quaternion.LookRotation(new Vector3(0f, 0f, -1f));
    }

    public static EnemyAi Guard(Transform holder, Vector3 position, EnemyAi.EnemyTypes type)
    {
        GameObject guard = Node("Guard_" + type, holder, position, Tags.Enemy);
        Box(guard, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f));
        guard.AddComponent<Rigidbody>();
        guard.AddComponent<Animator>();
        guard.AddComponent<DamageManager>();
        MapMarker marker = guard.AddComponent<MapMarker>();
        marker.Marker = Node("Marker", guard.transform, position + new Vector3(0f, 5f, 0f)).AddComponent<SpriteRenderer>();
        marker.MarkerSprites = new[] { new Sprite { name = "Casual" }, new Sprite { name = "Alert" } };
        marker.Marker.sprite = marker.MarkerSprites[0];

        GameObject eye = Node("EyeSight", guard.transform, position + new Vector3(0f, 1.6f, 0f));
        eye.layer = LayerMask.NameToLayer(Layers.EnemyEyeSight);
        // The trigger reaches 40 each way across and 20 up and down from the eye, which is 1.6
        // above the guard. For the stationary guard, PlayerPos is 30 away in z and 8.4 above the
        // eye, so inside; the patrol route lies 60 to 64 away in z, so outside.
        Box(eye, Vector3.zero, new Vector3(80f, 40f, 80f)).isTrigger = true;
        eye.AddComponent<EnemyEyeSight>();

        GameObject spawner = Node("BulletSpawner", guard.transform, position + new Vector3(0f, 1.5f, 0.5f));
        // Child 0 of the spawner, kept hidden; Program reads this flag to report whether the
        // muzzle is shown.
        Node("Muzzle", spawner.transform, spawner.transform.position).SetActive(false);

        EnemyAi ai = guard.AddComponent<EnemyAi>();
        ai.EnumEnemyType = type;
        ai.EyeSight = eye;
        ai.BulletSpawner = spawner.transform;
        return ai;
    }
}
