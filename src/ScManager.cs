/*
 * Central scene controller reached through GenericSingleton: it finds the player, cameras and
 * canvases, hides cameras, levels and player at startup, and drives the level flow. FncSelectLevel
 * shows one child of Levels under the intro camera and resets its enemies, FncStartLevel then
 * places and enables the player, and FncBackToMap returns to the RTS camera. Kills and headshots
 * are counted here, and reaching zero remaining enemies clears bullets and reports completion to
 * UiManager three seconds later. selectedLevel and tSelectedEnemyHolder are set by level selection
 * and read by the later calls, so selection must come first.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using System.Collections.Generic;

public class ScManager : GenericSingleton<ScManager>
{
    public GameObject Player, MainCamera, FpsCamera, RtsCamera, IntroCamera, PlayerDeadCamera, BulletActionCamera;
    public bool DebugMessages, IsGamePaused, IsMissionStarted;
    /// <summary>
    /// enemiesRemaining and totalEnemyCount are both set to the level's enemy count;
    /// enemiesRemaining then falls with reported kills, while enemyHeadShot is zeroed only in
    /// FncStartLevel.
    /// </summary>
    private int enemiesRemaining, totalEnemyCount, enemyHeadShot;
    public GameObject CanvasGamePlay, CanvasSelectLevel;
    public Transform Levels;
    public bool IsMobile = true;
    public int SelectedLevelId;
    /// <summary>
    /// TotalMissionTime keeps 120 only until a level with id 0 to 10 is selected, since
    /// FncSelectLevel overwrites it.
    /// </summary>
    public float TotalMissionTime = 120f, TotalBreath = 20f, BreathUseSpeed = 10f;
    /// <summary>
    /// Added to the dead body's position to place PlayerDeadCamera in FncPlayerDied.
    /// </summary>
    public Vector3 PlrDeadIntroCameraOffset = new Vector3(2f, 0f, 3f);
    private Transform tSelectedEnemyHolder;
    List<AudioSource> allAudioSources = new List<AudioSource>();
    private ColorCorrectionCurves[] colorCorrectionCurvesScripts;
    private FPSController fpsControllerScript;
    private GameObject selectedLevel;

    public int EnemiesRemaining
    {
        get
        {
            return enemiesRemaining;
        }
    }

    public int TotalEnemyCount
    {
        get
        {
            return totalEnemyCount;
        }
    }

    public int EnemyHeadShot
    {
        get
        {
            return enemyHeadShot;
        }

        private set
        {
            enemyHeadShot = value;
        }
    }

    /// <summary>
    /// Rescans the scene on every read, so the list holds the sources active at that moment;
    /// objects tagged GameBgMusic are left out.
    /// </summary>
    public List<AudioSource> SfxAudioSources
    {
        get
        {
            List<AudioSource> sfxAudioSources = new List<AudioSource>();
            GetAllAudioSources();
            for (int i = 0; i < allAudioSources.Count; i++)
            {
                if (!allAudioSources[i].gameObject.CompareTag("GameBgMusic"))
                {
                    sfxAudioSources.Add(allAudioSources[i]);
                }
            }
            return sfxAudioSources;
        }
    }

    /// <summary>
    /// Also rescans on every read and copies into a new list, so callers can change the list
    /// without touching the cached array.
    /// </summary>
    public List<ColorCorrectionCurves> ColorCorrectionCurvesScripts
    {
        get
        {
            List<ColorCorrectionCurves> colorCorrectionCurvesScriptsList = new List<ColorCorrectionCurves>();
            GetAllColorCorrectionCurvesScripts();
            for (int i = 0; i < colorCorrectionCurvesScripts.Length; i++)
            {
                colorCorrectionCurvesScriptsList.Add(colorCorrectionCurvesScripts[i]);
            }
            return colorCorrectionCurvesScriptsList;
        }
    }

    /// <summary>
    /// Calling Start from Awake runs the lookups and hiding before other objects' Start; Unity
    /// calls Start again afterwards, and the null checks in GetGameObjects then skip fields already
    /// filled.
    /// </summary>
    void Awake()
    {
        Start();
    }

    void Start()
    {
        GetGameObjects();
        DisableGameObjects();
    }

    /* GET GAMEOBJECTS FROM SCENE */
    void GetGameObjects()
    {
        // Each field is searched for only when left empty in the inspector; cameras and player are
        // found by tag, canvases by object name.
        if (!Player)
        {
            Player = GameObject.FindGameObjectWithTag("Player");
        }
        if (!MainCamera)
        {
            MainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        }
        if (!FpsCamera)
        {
            FpsCamera = GameObject.FindGameObjectWithTag("FpsCamera");
        }
        if (!RtsCamera)
        {
            RtsCamera = GameObject.FindGameObjectWithTag("RtsCamera");
        }
        if (!BulletActionCamera)
        {
            BulletActionCamera = GameObject.FindGameObjectWithTag("BulletActionCamera");
        }
        if (!IntroCamera)
        {
            IntroCamera = GameObject.FindGameObjectWithTag("IntroCamera");
        }
        if (!PlayerDeadCamera)
        {
            PlayerDeadCamera = GameObject.FindGameObjectWithTag("PlayerDeadCamera");
        }
        if (!CanvasGamePlay)
        {
            CanvasGamePlay = GameObject.Find("Canvas_GamePlay");
        }
        if (!CanvasSelectLevel)
        {
            CanvasSelectLevel = GameObject.Find("Canvas_SelectLevel");
        }
        // The level selection canvas is switched on at every startup, even if saved inactive.
        if (CanvasSelectLevel)
        {
            CanvasSelectLevel.SetActive(true);
        }

        // Needs Player, found above or assigned; FncStartLevel later writes each level's look
        // limits into this controller.
        fpsControllerScript = Player.GetComponent<FPSController>();
    }

    void EnableGameObjects()
    {
    }

    void GetAllAudioSources()
    {
        AudioSource[] audioSrcs = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

        // Rebuilt from the scene's current sources, so each is listed once and destroyed ones drop out.
        allAudioSources.Clear();
        for (int i = 0; i < audioSrcs.Length; i++)
        {
            allAudioSources.Add(audioSrcs[i]);
        }
    }

    void GetAllColorCorrectionCurvesScripts()
    {
        colorCorrectionCurvesScripts = FindObjectsOfType(typeof(ColorCorrectionCurves)) as ColorCorrectionCurves[];
    }

    /* DISABLE GAMEOBJECTS IN SCENE */
    void DisableGameObjects()
    {
        IntroCamera.SetActive(false);
        PlayerDeadCamera.SetActive(false);

        // Every level starts hidden until FncSelectLevel shows one.
        for (int i = 0; i < Levels.childCount; i++)
        {
            Levels.GetChild(i).gameObject.SetActive(false);
        }

        if(Player)
            Player.SetActive(false);
    }

    void DisableBulletActionCamera()
    {
        if (BulletActionCamera)
        {
            BulletActionCamera.SetActive(false);
        }
        else
        {
            BulletActionCamera = GameObject.FindGameObjectWithTag("BulletActionCamera");
            if (BulletActionCamera)
                BulletActionCamera.SetActive(false);
        }
    }

    public void FncEnemyKilled(int numberOfEnemiesKilled)
    {
        // Example: with 4 remaining, a call with 1 leaves 3 and nothing else happens; a later call
        // with 3 leaves 0, which clears bullets and schedules completion.
        enemiesRemaining -= numberOfEnemiesKilled;
        if (enemiesRemaining <= 0)
        {
            DestroyAllBullets();
            // Invoke finds the method by this name string, so renaming InvokeMissionComplete means
            // changing the string too.
            Invoke("InvokeMissionComplete", 3f);
        }
    }

    void DestroyAllBullets()
    {
        // Removes every object tagged BulletEnemy, then every object tagged BulletPlayer; used at
        // level end and on player death.
        GameObject[] enemyBulletEffects = GameObject.FindGameObjectsWithTag("BulletEnemy");
        for (int i = 0; i < enemyBulletEffects.Length; i++)
        {
            Destroy(enemyBulletEffects[i]);
        }
        GameObject[] playerBulletEffects = GameObject.FindGameObjectsWithTag("BulletPlayer");
        for (int i = 0; i < playerBulletEffects.Length; i++)
        {
            Destroy(playerBulletEffects[i]);
        }
    }

    void InvokeMissionComplete()
    {
        // Passes true together with the level's total enemy count and the headshot count.
        GenericSingleton<UiManager>.Instance.FncMissionComplete(true, totalEnemyCount, enemyHeadShot);
    }

    public void FncSelectLevel(int levelId)
    {
        // The id is stored even when out of range; all levels are then hidden and nothing else
        // changes.
        SelectedLevelId = levelId;
        for (int i = 0; i < Levels.childCount; i++)
        {
            Levels.GetChild(i).gameObject.SetActive(false);
        }
        if (levelId < Levels.childCount)
        {
            selectedLevel = Levels.GetChild(levelId).gameObject;
            selectedLevel.SetActive(true);
            LevelHandler selectedLevelHandler = selectedLevel.GetComponent<LevelHandler>();
            Transform introCamPos = selectedLevelHandler.IntroCameraPos;
            // The intro camera takes the level's intro pose and replaces the RTS camera.
            IntroCamera.transform.position = introCamPos.position;
            IntroCamera.transform.rotation = introCamPos.rotation;
            RtsCamera.SetActive(false);
            IntroCamera.SetActive(true);

            tSelectedEnemyHolder = selectedLevelHandler.Enemy.transform;
            // Counts come from the children of the level's enemy holder; each child needs a
            // DamageManager, whose health is reset before the child is shown.
            enemiesRemaining = totalEnemyCount = tSelectedEnemyHolder.childCount;
            for (int i = 0; i < enemiesRemaining; i++)
            {
                tSelectedEnemyHolder.GetChild(i).GetComponent<DamageManager>().FncResetHealth();
                tSelectedEnemyHolder.GetChild(i).gameObject.SetActive(true);
            }

            // Mission time grows with the id: 0 gives 30, 1 and 2 give 45, 3 and 4 give 60, 5 and
            // 6 give 80, 7 and 8 give 100, 9 and 10 give 120; any other id keeps the previous
            // value.
            switch (levelId)
            {
                case 0:
                    TotalMissionTime = 30f;
                    break;
                case 1:
                    TotalMissionTime = 45f;
                    break;
                case 2:
                    TotalMissionTime = 45f;
                    break;
                case 3:
                    TotalMissionTime = 60f;
                    break;
                case 4:
                    TotalMissionTime = 60f;
                    break;
                case 5:
                    TotalMissionTime = 80f;
                    break;
                case 6:
                    TotalMissionTime = 80f;
                    break;
                case 7:
                    TotalMissionTime = 100f;
                    break;
                case 8:
                    TotalMissionTime = 100f;
                    break;
                case 9:
                    TotalMissionTime = 120f;
                    break;
                case 10:
                    TotalMissionTime = 120f;
                    break;
            }
        }        
    }

    public void FncStartLevel()
    {
        IsMissionStarted = true;

        // Relies on selectedLevel from FncSelectLevel; the player is moved to the level's
        // PlayerPos before being enabled.
        LevelHandler selectedLevelHandler = selectedLevel.GetComponent<LevelHandler>();

        Transform plrLevelPos = selectedLevelHandler.PlayerPos;
        Player.transform.position = plrLevelPos.position;
        Player.transform.rotation = plrLevelPos.rotation;
        PlayerLevelPosHandler playerLevelPosHandler = plrLevelPos.GetComponent<PlayerLevelPosHandler>();
        // HorizontalLimits and VerticalLimits hold the minimum in x and the maximum in y.
        fpsControllerScript.minimumX = playerLevelPosHandler.HorizontalLimits.x;
        fpsControllerScript.maximumX = playerLevelPosHandler.HorizontalLimits.y;
        fpsControllerScript.minimumY = playerLevelPosHandler.VerticalLimits.x;
        fpsControllerScript.maximumY = playerLevelPosHandler.VerticalLimits.y;

        Transform introCamPos = selectedLevelHandler.IntroCameraPos;
        IntroCamera.transform.position = introCamPos.position;
        IntroCamera.transform.rotation = introCamPos.rotation;

        RtsCamera.SetActive(false);
        IntroCamera.SetActive(false);
        PlayerDeadCamera.SetActive(false);

        Player.SetActive(true);

        // Enemies are reset again here, now also their EnemyAi, and headshots go back to zero, so
        // restarting the same level begins fresh.
        tSelectedEnemyHolder = selectedLevelHandler.Enemy.transform;
        enemiesRemaining = totalEnemyCount = tSelectedEnemyHolder.childCount;
        enemyHeadShot = 0;
        for (int i = 0; i < enemiesRemaining; i++)
        {
            tSelectedEnemyHolder.GetChild(i).GetComponent<DamageManager>().FncResetHealth();
            tSelectedEnemyHolder.GetChild(i).gameObject.SetActive(true);
            tSelectedEnemyHolder.GetChild(i).gameObject.GetComponent<EnemyAi>().FncResetEnemy();
        }
    }

    public void FncBackToMap()
    {
        // Hides every level and the player and returns to the RTS camera; enemy and headshot
        // counts are left as they are.
        for (int i = 0; i < Levels.childCount; i++)
        {
            Levels.GetChild(i).gameObject.SetActive(false);
        }
        Player.SetActive(false);
        RtsCamera.SetActive(true);
        IntroCamera.SetActive(false);
        PlayerDeadCamera.SetActive(false);
    }

    /* HEADSHOT INCREMENT */
    public void FncRegisterEnemyHeadShot()
    {
        enemyHeadShot++;
    }

    /* REVIVE PLAYER */
    public void FncPlayerRevive()
    {
        // Re-enables the player and lets its DamageHandler restore it before dropping the death
        // camera.
        Player.SetActive(true);
        Player.GetComponent<DamageHandler>().FncRevive();
        PlayerDeadCamera.SetActive(false);
    }

    public void FncPlayerDied(Transform targetBody)
    {
        DestroyAllBullets();
        // The death camera sits at the body's position plus PlrDeadIntroCameraOffset and faces it.
        // Example: a body at (10, 0, 5) with the default offset (2, 0, 3) puts the camera at (12,
        // 0, 8).
        PlayerDeadCamera.transform.position = new Vector3(targetBody.position.x + PlrDeadIntroCameraOffset.x, targetBody.position.y + PlrDeadIntroCameraOffset.y, targetBody.position.z + PlrDeadIntroCameraOffset.z);
        PlayerDeadCamera.transform.LookAt(targetBody.position);
        // ObjectFollower is set to orbit the body before the camera is switched on.
        PlayerDeadCamera.GetComponent<ObjectFollower>().Target = targetBody;
        PlayerDeadCamera.GetComponent<ObjectFollower>().IsRotateAroundTarget = true;
        PlayerDeadCamera.GetComponent<ObjectFollower>().enabled = true;
        PlayerDeadCamera.SetActive(true);
    }

    public void FncAlertAllEnemies()
    {
        // Needs a selected level for tSelectedEnemyHolder, and every enemy child needs an EnemyAi.
        for (int i = 0; i < tSelectedEnemyHolder.childCount; i++)
        {
            tSelectedEnemyHolder.GetChild(i).GetComponent<EnemyAi>().FncPlayerInSight();
        }
    }
}
