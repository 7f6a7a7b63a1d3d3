/*
 * Drives one guard each frame while the mission runs. Update ticks timers in CustomTimer, then
 * calls the behaviour for EnumEnemyType, which picks a target: a random point, a route point, a
 * cover point or the player. The guard turns toward it in RotateCharacter, eases moveDirection
 * toward it in FindDirection and steps through Move. FncPlayerInSight and FncPlayerOutOfSight flip
 * EnumEnemyState between Alert and Casual. StateWalk and StateRun, reached through
 * SelectAnimation, also set ForwardMoveSpeed, so Move's speed follows the last animation chosen.
 * Start must run first, because it caches the components, player, cover positions and squared
 * thresholds the behaviours read.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyAi : MonoBehaviour
{
    #region -----Variables-----

    /// <summary>
    /// Chooses the behaviour Update runs. PlayerInSightAction and ChangeEnemyType can switch a
    /// guard to Stationary during play, and FncResetEnemy puts back the type it spawned with.
    /// </summary>
    public enum EnemyTypes { Stationary = 0, Patrol = 1, Hybrid = 2, RandomPatrol = 3 }
    public enum EnemyStates { Casual = 0, Alert = 1 }
    public enum RouteFollowMethods { Loop = 0, Reverse = 1 }
    /// <summary>
    /// SelectAnimation maps its int id 0, 1, 2 onto Idle, Walk, Run, and animState keeps that int.
    /// FindDirection's check for animState above 0 therefore means walking or running.
    /// </summary>
    public enum EnemyAnimStates { Idle = 0, Walk = 1, Run = 2 }
    public enum TakingCoverMethods { ClosestCoverPoint = 0, RandomCoverPoint = 1 }

    public EnemyTypes EnumEnemyType;
    public EnemyStates EnumEnemyState;
    public EnemyAnimStates EnumEnemyAnimState;
    public RouteFollowMethods EnumRouteFollowMethod;

    private Transform mTransform;
    private Rigidbody mRigidbody;
    private CharacterController mCharacterController;

    private Vector3 startPos;
    private Quaternion startRot;
    private EnemyTypes startEnemyType;

    private Transform player;

    [Header("-----Route-----")]
    public Transform Route;
    public int RouteStartingPointId;
    bool isReversePath;
    public float MinDistToTargetPoint = 2f;
    /// <summary>
    /// Squared in Start so FollowPath can compare against sqrMagnitude without a square root; the
    /// default 2 becomes 4.
    /// </summary>
    float minDistToTargetPointSqr;

    public Transform CoverPointsHolder;
    public TakingCoverMethods EnumTakingCoverMethod = TakingCoverMethods.RandomCoverPoint;
    /// <summary>
    /// Positions of CoverPointsHolder's children as they were when Start last ran; moving a child
    /// later does not change the array.
    /// </summary>
    Vector3[] coverPositions;
    public float MinDistFromCoverPos = 2f;
    float minDistFromCoverPosSqr;

    int targetAiPathPointId;
    Vector3 targetAiPathPoint;

    [Header("-----Bullet-----")]
    public Transform BulletSpawner;
    public float LifeTimeBullet = 3f;
    public float BulletSpread = 5f;
    public Vector2 Offset = Vector2.zero;

    /// <summary>
    /// Bounds in seconds for timerThink, drawn with the float Random.Range each time a new random
    /// target or cover point is picked; the default gives 5 to 20 seconds.
    /// </summary>
    public Vector2 TimeThink = new Vector2(5f, 20f);
    /// <summary>
    /// Lerp rate in FindDirection: at 60 fps, Slip 10 moves moveDirection about a sixth of the way
    /// to the new heading each frame.
    /// </summary>
    public float Slip = 10f;
    public float ForwardMoveSpeed = 3f;
    public float GravityMult = 1;
    [Header("-----Self Properties-----")]
    public GameObject EyeSight;
    float eyeSightPosY;
    public float DistanceToGround = 0.1f;
    
    Vector3 moveDirection;
    Vector3 targetPosition;

    float fallvelocity = 0;

    [Header("-----Animations-----")]
    public string AnimIdle = "Idle";
    public string AnimWalk = "WalkForward";
    public string AnimRun = "RunForward";
    /// <summary>
    /// StateWalk and StateRun copy these into ForwardMoveSpeed, which Move multiplies with
    /// moveDirection and deltaTime, so they act as units per second.
    /// </summary>
    public float WalkSpeed = 50f;
    public float RunSpeed = 100f;
    public AudioClip[] FootstepSound;
    /// <summary>
    /// Starts at 0, so the SelectAnimation(0) at the end of the first Start does not reach
    /// UpdateAnimation.
    /// </summary>
    private int animState;
    
    int randShootAnim;

    Animator mAnimator;
    Animation mAnimation;

    [Header("-----Bools-----")]
    public bool DebugMessages;
    public bool IsAlive = true;
    public bool CanCover;
    public bool CanFollow;
    public bool CanSearchForPlayer;

    /// <summary>
    /// Cleared by a crouching pick in SelectShootingAnim. While it is false, RotateCharacter skips
    /// both turning and its gravity step.
    /// </summary>
    bool isRotatingAllowed = true;
    /// <summary>
    /// Set once the guard gets within MinDistFromCoverPos of its cover point; only FncResetEnemy
    /// clears it.
    /// </summary>
    bool isInCover;
    bool isFollowingPlayer;
    bool isSearchingForPlayer;
    public bool IsPlayerDetected;
    public bool IsPlayerInSight;
    bool isGrounded;

    HashIds hashIdsScript;
    MapMarker mapMarkerScript;

    /// <summary>
    /// Every layer except EnemyEyeSight, used for the line-of-sight ray in PlayerInSightAction.
    /// </summary>
    int ignoreLayers;

    /// <summary>
    /// Seconds left on each timer. CustomTimer counts the last two down and clamps them at 0, while
    /// timerThink is lowered only inside SelectRandomTargetPos and can end slightly below 0.
    /// </summary>
    float timerThink;
    float timerPathPointDelay;
    float timerChangeShootAnimDelay;

    /// <summary>
    /// Vector3.zero stands for no cover chosen yet, so PlayerInSightAction treats a cover point at
    /// the world origin the same as none.
    /// </summary>
    Vector3 selectedCoverPosition;

    #endregion


    #region -----Unity-----

    /// <summary>
    /// Re-running Start on enable refreshes the cached objects; startPos and startRot are cached
    /// only on the first run, so a reset returns the guard to where it first spawned.
    /// </summary>
    private void OnEnable()
    {
        // On the first enable Unity still calls Start itself afterwards, so the setup runs twice.
        // The null checks in StartGetObjects make the second pass reuse the cached components.
        Start();
    }
    // Use this for initialization
    void Start()
    {
        StartGetObjects();
        
        if (mAnimation)
        {
            mTransform.GetComponent<Animation>().PlayQueued(AnimIdle);
        }

        // Only Patrol and Hybrid seed their first route point here. RouteStartingPointId must be a
        // valid child index of Route, or GetChild throws.
        if (EnumEnemyType == EnemyTypes.Patrol || EnumEnemyType == EnemyTypes.Hybrid)
        {
            if (Route)
            {
                targetAiPathPointId = RouteStartingPointId;
                targetAiPathPoint = Route.GetChild(targetAiPathPointId).position;
            }
        }

        minDistToTargetPointSqr = MinDistToTargetPoint * MinDistToTargetPoint;
        minDistFromCoverPosSqr = MinDistFromCoverPos * MinDistFromCoverPos;

        SelectAnimation(0);        

        // The eye's height above the guard, added to the body position when casting the sight ray.
        eyeSightPosY = EyeSight.transform.position.y - mTransform.position.y;
    }

    void StartGetObjects()
    {
        player = GenericSingleton<ScManager>.Instance.Player.transform;

        // mTransform doubles as the first-run flag. The spawn pose and type are recorded only
        // while it is null, so re-enabling does not overwrite what FncResetEnemy restores.
        if (mTransform == null)
        {
            mTransform = transform;
            startPos = mTransform.position;
            startRot = mTransform.rotation;
            startEnemyType = EnumEnemyType;
        }

        if (mRigidbody == null && GetComponent<Rigidbody>())
        {
            mRigidbody = GetComponent<Rigidbody>();
        }
        if (mCharacterController == null && GetComponent<CharacterController>())
        {
            mCharacterController = GetComponent<CharacterController>();
        }

        if (mAnimator == null && GetComponent<Animator>())
        {
            mAnimator = GetComponent<Animator>();
        }
        if (mAnimation == null && GetComponent<Animation>())
        {
            mAnimation = GetComponent<Animation>();
        }

        if (EyeSight == null)
        {
            // Falls back to the first EnemyEyeSight among the children; Start reads its position
            // right after this returns.
            EyeSight = GetComponentInChildren<EnemyEyeSight>().gameObject;
        }

        // HashIds holds the Animator parameter ids used by the State methods and the shooting pose
        // code, and the GameController-tagged object must carry it.
        hashIdsScript = GameObject.FindGameObjectWithTag("GameController").GetComponent<HashIds>();

        mapMarkerScript = GetComponent<MapMarker>();

        if (CoverPointsHolder)
        {
            // Rebuilt each time Start runs. A holder with no children gives an empty array, which
            // StationaryBehaviour and SelectRandomTargetPos check before picking cover.
            coverPositions = new Vector3[CoverPointsHolder.childCount];

            for (int i = 0; i < CoverPointsHolder.childCount; i++)
            {
                coverPositions[i] = CoverPointsHolder.GetChild(i).position;
            }
        }

        ignoreLayers = ~(1 << LayerMask.NameToLayer("EnemyEyeSight"));
    }

    void SelectStartingAnimation()
    {
        switch (EnumEnemyType)
        {
            case EnemyTypes.Stationary:
                break;
            case EnemyTypes.Patrol:
                break;
            case EnemyTypes.Hybrid:
                break;
            case EnemyTypes.RandomPatrol:
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GenericSingleton<ScManager>.Instance.IsMissionStarted)
        {
            if (IsAlive)
            {
                // Timers tick before the behaviour, so a path delay that ends this frame already
                // sends HybridBehaviour back to patrolling.
                CustomTimer();

                switch (EnumEnemyType)
                {
                    case EnemyTypes.Stationary:
                        StationaryBehaviour();
                        break;
                    case EnemyTypes.Patrol:
                        PatrolBehaviour();
                        break;
                    case EnemyTypes.Hybrid:
                        HybridBehaviour();
                        break;
                    case EnemyTypes.RandomPatrol:
                        RandomPatrol();
                        break;
                }
            }
        }
        else
        {
            if (IsAlive)
            { FncPlayerOutOfSight(); }
        }
    }

    private void DetectBtnPress()
    {
        if (Input.GetKey(KeyCode.C))
        {
            mAnimator.SetBool(hashIdsScript.BoolCrouching, true);
        }
        else if (Input.GetKeyUp(KeyCode.C))
        {
            mAnimator.SetBool(hashIdsScript.BoolCrouching, false);
        }
        if (Input.GetKey(KeyCode.F))
        {
            mAnimator.SetTrigger(hashIdsScript.TgrShoot);
        }
        if (Input.GetKey(KeyCode.G))
        {
            mAnimator.SetBool(hashIdsScript.BoolShooting, true);
        }
        else if (Input.GetKeyUp(KeyCode.G))
        {
            mAnimator.SetBool(hashIdsScript.BoolShooting, false);
        }

        if (Input.GetKey(KeyCode.R))
        {
            mAnimator.SetBool(hashIdsScript.BoolCrouching, false);
            mAnimator.SetBool(hashIdsScript.BoolShooting, false);
        }
    }

    void ZFixedUpdate()
    {
        if (GenericSingleton<ScManager>.Instance.IsMissionStarted)
        {
            if (IsAlive)
            {
                switch (EnumEnemyType)
                {
                    case EnemyTypes.Stationary:
                        StationaryBehaviour();
                        break;
                    case EnemyTypes.Patrol:
                        PatrolBehaviour();
                        break;
                    case EnemyTypes.Hybrid:
                        HybridBehaviour();
                        break;
                    case EnemyTypes.RandomPatrol:
                        RandomPatrol();
                        break;
                }
            }

        }
        else
        {
            if (IsAlive)
            { FncPlayerOutOfSight(); }
        }
    }
    #endregion


    #region -----Behaviours-----

    /// <summary>
    /// In Casual the guard stays idle and keeps turning toward a random point redrawn each think
    /// period. In Alert with cover points it chooses a cover point each think period and moves
    /// along moveDirection. With no points, or without cover, it faces the player and leaves firing
    /// to Shooting's timers.
    /// </summary>
    void StationaryBehaviour()
    {
        if (DebugMessages)
        {
            print("StationaryBehaviour().");
        }

        if (EnumEnemyState == EnemyStates.Casual)
        {
            SelectRandomTargetPos();
            RotateCharacter();
            SelectAnimation(0);
        }
        else if (EnumEnemyState == EnemyStates.Alert)
        {
            if (CanCover && CoverPointsHolder)
            {
                if (coverPositions.Length > 0)
                {
                    SelectRandomTargetPos();
                    RotateCharacter();
                    FindDirection();

                    print("StationaryBehaviour().Alert.Covering: timerThink: " + timerThink);
                    if (timerThink <= 0)
                    {
                        SelectAnimation(2);
                    }

                    Move(moveDirection * ForwardMoveSpeed * Time.deltaTime);
                }
                else
                {
                    targetPosition = player.position;
                    RotateCharacter();
                    Shooting();
                }
            }
            else
            {
                targetPosition = player.position;
                RotateCharacter();
                Shooting();
            }
        }
    }
 
    /// <summary>
    /// In Casual, FollowPath may advance to the next route point before RotateCharacter and
    /// FindDirection read targetPosition, so the guard never steers at a point it has just reached.
    /// A missing Route falls back to RandomPatrol.
    /// </summary>
    void PatrolBehaviour()
    {
        if (DebugMessages)
        {
            print("PatrolBehaviour().");
        }

        if (EnumEnemyState == EnemyStates.Casual)
        {
            if (Route)
            {
                FollowPath();
                RotateCharacter();
                FindDirection();
                SelectAnimation(1);

                Move(moveDirection * ForwardMoveSpeed * Time.deltaTime);
            }
            else
            {
                RandomPatrol();
            }
        }
        else if (EnumEnemyState == EnemyStates.Alert)
        {
            // Runs first so that a switch to Stationary or a new cover target takes effect this
            // frame. Only a guard that cannot take cover keeps to its route.
            PlayerInSightAction();

            if (!CanCover || !CoverPointsHolder)
            {
                FollowPath();
            }
            RotateCharacter();
            FindDirection();
            SelectAnimation(2);

            Move(moveDirection * ForwardMoveSpeed * Time.deltaTime);
        }
    }
  
    void HybridBehaviour()
    {
        if (DebugMessages)
        {
            print("HybridBehaviour().");
        }

        if (EnumEnemyState == EnemyStates.Casual)
        {
            if (Route)
            {
                // Patrolling sets timerPathPointDelay on reaching each point. The following frames
                // run StationaryBehaviour until CustomTimer brings the delay back to 0.
                if (timerPathPointDelay <= 0)
                {
                    PatrolBehaviour();
                }
                else
                {
                    StationaryBehaviour();
                }
            }
            else
            {
                RandomPatrol();
            }
        }
        else if (EnumEnemyState == EnemyStates.Alert)
        {
            
        }
    }
  
    void RandomPatrol()
    {
        if (DebugMessages)
        {
            print("RandomPatrolBehaviour().");
        }

        // Picks a new random far point each think period, then turns and steers toward it. While
        // animState is 0, FindDirection zeroes moveDirection, so the guard stands in place.
        if (EnumEnemyState == EnemyStates.Casual)
        {
            SelectRandomTargetPos();
            RotateCharacter();
            FindDirection();

            if (timerThink <= 0)
            {
                // The int Random.Range excludes 3, so the id is 0, 1 or 2.
                SelectAnimation(UnityEngine.Random.Range(0, 3));
            }

            Move(moveDirection * ForwardMoveSpeed * Time.deltaTime);
        }
        else if (EnumEnemyState == EnemyStates.Alert)
        {
           
        }
    }

    void ChangeEnemyType(EnemyTypes enemyType)
    {
        EnumEnemyType = enemyType;
    }

    void ChangeEnemyAnimation()
    {

    }

    /// <summary>
    /// With 4 points, Loop gives ids 0, 1, 2, 3, 0, and so on. Reverse walks up to childCount - 1,
    /// flips isReversePath, walks down to 0 and flips back, giving 0, 1, 2, 3, 2, 1, 0, 1. With a
    /// single point both methods stay on id 0.
    /// </summary>
    void SelectTargetPathPoint()
    {
        switch (EnumRouteFollowMethod)
        {
            case RouteFollowMethods.Loop:
                targetAiPathPointId++;
                if (targetAiPathPointId >= Route.childCount)
                {
                    targetAiPathPointId = 0;
                }
                break;
            case RouteFollowMethods.Reverse:
                if (isReversePath)
                {
                    targetAiPathPointId--;
                    if (targetAiPathPointId <= 0)
                    {
                        targetAiPathPointId = 0;
                        isReversePath = false;
                    }
                }
                else
                {
                    targetAiPathPointId++;
                    if (targetAiPathPointId >= Route.childCount - 1)
                    {
                        targetAiPathPointId = Route.childCount - 1;
                        isReversePath = true;
                    }
                }
                if (targetAiPathPointId >= Route.childCount)
                {
                    isReversePath = true;
                }
                break;
        }
    }

    void FollowPath()
    {
        if (Route)
        {
            // Distance is measured on the XZ plane only, so height does not matter. A point 1.5
            // units away across and 3 below counts as reached with the default threshold, since
            // 2.25 is under 4.
            float distToTargetPoint = (new Vector3(targetAiPathPoint.x, 0, targetAiPathPoint.z) -
                                       new Vector3(mTransform.position.x, 0, mTransform.position.z)).sqrMagnitude;

            if (distToTargetPoint < minDistToTargetPointSqr)
            {
                if (EnumEnemyType == EnemyTypes.Hybrid)
                {
                    // Integer Random.Range excludes 10, so the Hybrid pause is 3 to 9 whole
                    // seconds.
                    timerPathPointDelay = UnityEngine.Random.Range(3, 10);
                }

                SelectTargetPathPoint();

                targetAiPathPoint = Route.GetChild(targetAiPathPointId).position;
            }

            targetPosition = new Vector3(targetAiPathPoint.x, 0, targetAiPathPoint.z);
        }
        else
        {
            Debug.Log("Please assign route to this character: " + gameObject.name);
        }
    }
  
    /// <summary>
    /// Acts only when timerThink has run out and then refills it; otherwise it just counts
    /// timerThink down, so a new target appears once per think period. In Alert with CanCover off
    /// or no CoverPointsHolder, it changes neither the target nor the timer.
    /// </summary>
    void SelectRandomTargetPos()
    {
        if (timerThink <= 0)
        {
            if (EnumEnemyState == EnemyStates.Casual)
            {
                // The int Random.Range gives x and z from -200 to 199. The result is a point on a
                // 400-unit square around the world origin, not around the guard.
                targetPosition = new Vector3(UnityEngine.Random.Range(-200, 200), 0, UnityEngine.Random.Range(-200, 200));
                timerThink = UnityEngine.Random.Range(TimeThink.x, TimeThink.y);
            }
            else if(EnumEnemyState == EnemyStates.Alert)
            {
                if (CanCover && CoverPointsHolder)
                {
                    if (coverPositions.Length > 0)
                    {
                        // LookForCoverPositions sets selectedCoverPosition only; targetPosition
                        // keeps its previous value.
                        LookForCoverPositions();
                        timerThink = UnityEngine.Random.Range(TimeThink.x, TimeThink.y);
                    }
                    else
                    {
                        targetPosition = new Vector3(UnityEngine.Random.Range(-200, 200), 0, UnityEngine.Random.Range(-200, 200));
                        timerThink = UnityEngine.Random.Range(TimeThink.x, TimeThink.y);
                    }
                }
            }
        }
        else
        {
            timerThink -= Time.deltaTime;
        }
    }

    /// <summary>
    /// An airborne CharacterController guard loses 90 × GravityMult of fallvelocity per second, for
    /// example 1.5 per frame at 60 fps with GravityMult 1. That step goes through Move together
    /// with the current horizontal moveDirection.
    /// </summary>
    void RotateCharacter()
    {
        if (isRotatingAllowed)
        {

            if (mCharacterController)
            {
                isGrounded = GroundChecking();

                if (!isGrounded)
                {
                    // Manual gravity only applies to CharacterController guards. fallvelocity
                    // starts again from 0 on landing.
                    fallvelocity -= 90 * GravityMult * Time.deltaTime;
                    moveDirection.y = fallvelocity;
                    Move(moveDirection * ForwardMoveSpeed * Time.deltaTime);
                }
                else
                {
                    fallvelocity = 0;
                }
            }

            // Flattening the target to the guard's height keeps the turn about the vertical axis.
            // The Lerp then covers deltaTime × 5 of the way to the new facing each frame, about 8%
            // at 60 fps.
            targetPosition.y = mTransform.position.y;
            Quaternion newLook = Quaternion.LookRotation((targetPosition - mTransform.position).normalized);
            mRigidbody.rotation = Quaternion.Lerp(mTransform.rotation, newLook, Time.deltaTime * 5);
        }
    }

    /// <summary>
    /// Idle zeroes moveDirection at once, so a guard stops instantly. Walking or running eases
    /// toward the unit direction to targetPosition at rate Slip, which smooths turns.
    /// </summary>
    void FindDirection()
    {
        if (animState > 0)
        {
            Vector3 direction = (targetPosition - mTransform.position).normalized;
            moveDirection = Vector3.Lerp(moveDirection, direction, Time.deltaTime * Slip);
        }
        else
        {
            moveDirection = Vector3.zero;
        }
    }

    /// <summary>
    /// UpdateAnimation runs only when the id changes, so calling this every frame does not restart
    /// cross-fades. An id outside 0 to 2 updates animState but replays the previous animation
    /// state.
    /// </summary>
    void SelectAnimation(int animId)
    {
        if (animState != animId)
        {
            animState = animId;

            switch (animState)
            {//switch idle, walk or run state
                case 0:
                    EnumEnemyAnimState = EnemyAnimStates.Idle;
                    break;
                case 1:
                    EnumEnemyAnimState = EnemyAnimStates.Walk;
                    break;
                case 2:
                    EnumEnemyAnimState = EnemyAnimStates.Run;
                    break;
            }

            UpdateAnimation();
        }
    }

    void UpdateAnimation()
    {
        if (DebugMessages)
        {
            print("UpdateAnimation()");
        }

        switch (EnumEnemyAnimState)
        {
            case EnemyAnimStates.Idle:
                StateIdle();
                break;
            case EnemyAnimStates.Walk:
                StateWalk();
                break;
            case EnemyAnimStates.Run:
                StateRun();
                break;
        }
    }

    /// <summary>
    /// Leaves ForwardMoveSpeed unchanged; the guard stops because FindDirection zeroes
    /// moveDirection while animState is 0.
    /// </summary>
    void StateIdle()
    {
        if (DebugMessages)
        {
            Debug.Log("StateIdle()");
        }

        // An Animator wins over a legacy Animation when both exist. FltSpeed is 0, 0.5 and 1 for
        // idle, walk and run.
        if (mAnimator)
        {
            mAnimator.SetFloat(hashIdsScript.FltSpeed, 0f);
        }
        else if (mAnimation)
        {
            mAnimation.CrossFade(AnimIdle, 0.3f);
        }
        else
        {
            Debug.LogError("Please assign Animator or Animation component.");
        }
    }

    void StateWalk()
    {
        if (DebugMessages)
        {
            Debug.Log("StateWalk()");
        }
        if (mAnimator)
        {
            mAnimator.SetFloat(hashIdsScript.FltSpeed, 0.5f);
        }
        else if (mAnimation)
        {
            mAnimation.CrossFade(AnimWalk, 0.3f);
        }
        else
        {
            Debug.LogError("Please assign Animator or Animation component.");
        }

        ForwardMoveSpeed = WalkSpeed;
    }

    void StateRun()
    {
        if (DebugMessages)
        {
            Debug.Log("StateRun()");
        }
        if (mAnimator)
        {
            mAnimator.SetFloat(hashIdsScript.FltSpeed, 1f);
        }
        else if (mAnimation)
        {
            mAnimation.CrossFade(AnimRun, 0.3f);
        }
        else
        {
            Debug.LogError("Please assign Animator or Animation component.");
        }

        ForwardMoveSpeed = RunSpeed;
    }

    /// <summary>
    /// Callers pass a per-frame displacement, direction × ForwardMoveSpeed × deltaTime. A unit
    /// direction at WalkSpeed 50 and 60 fps moves about 0.83 units this frame.
    /// </summary>
    void Move(Vector3 targetPos)
    {
        if (mCharacterController)
        {
            mCharacterController.Move(targetPos);
        }
        if (mRigidbody)
        {
            // The displacement is for this frame, so the velocity is that displacement per second.
            // Both bodies move if both components exist.
            mRigidbody.velocity = Time.deltaTime > 0 ? targetPos / Time.deltaTime : Vector3.zero;
        }
    }

    /// <summary>
    /// While timerThink is positive, an idle shoot delay is armed for 1, 2, 3 or 4 seconds, since
    /// the integer Range excludes 5. CustomTimer calls SelectShootingAnim when the delay expires,
    /// and while it runs the guard is held at idle.
    /// </summary>
    void Shooting()
    {
        if (timerThink > 0)
        {
            if(timerChangeShootAnimDelay <= 0)
            {
                timerChangeShootAnimDelay = UnityEngine.Random.Range(1, 5);
            }
            else
            {
                SelectAnimation(0);
            }
        }
        else
        {
            // A guard that turned stationary on sight has no think time yet; it gets one here.
            timerThink = UnityEngine.Random.Range(TimeThink.x, TimeThink.y);
        }
    }
    void SelectShootingAnim()
    {
        // Shooting poses are Animator parameters; a guard with only an Animation has none.
        if (!mAnimator) { return; }

        // Clearing all pose bools first leaves exactly one of crouching or shooting set after the
        // pick. Random.Range(0, 2) with ints gives 0 or 1 at even odds.
        StopAllAnimations();

        randShootAnim = UnityEngine.Random.Range(0, 2);
        switch (randShootAnim) //random shooting anim
        {//crouch or stand shoot anims.
            case 0:
                mAnimator.SetBool(hashIdsScript.BoolCrouching, true);
                // Rotation stays locked until a later standing pick or a reset.
                isRotatingAllowed = false;
                break;
            case 1:
                mAnimator.SetBool(hashIdsScript.BoolShooting, true);
                isRotatingAllowed = true;
                break;
        }
    }

    void StopAllAnimations()
    {
        mAnimator.SetBool(hashIdsScript.BoolCrouching, false);
        mAnimator.SetBool(hashIdsScript.BoolDead, false);
        mAnimator.SetBool(hashIdsScript.BoolShooting, false);
    }

    /// <summary>
    /// Acts only while IsPlayerInSight. With cover points it works over several frames: choose a
    /// cover position, set it as the target until the guard is within MinDistFromCoverPos, then
    /// turn Stationary. Without them the guard turns Stationary only once a ray from eye height
    /// first hits a Player-tagged collider.
    /// </summary>
    void PlayerInSightAction()
    {
        if (IsPlayerInSight)
        {
            if (EnumEnemyState != EnemyStates.Alert)
            {
                EnumEnemyState = EnemyStates.Alert;
                mapMarkerScript.FncChangeMarkerSprite(1);
            }

            //has cover points
            if (CanCover && CoverPointsHolder)
            {
                if (isInCover)//is in cover
                {
                    //change into stationary type to take cover and shoot at player
                    EnumEnemyType = EnemyTypes.Stationary;
                }
                else if (selectedCoverPosition == Vector3.zero)//look for cover position
                {
                    LookForCoverPositions();
                }
                else//move to cover position
                {
                    targetPosition = selectedCoverPosition;
                    // Uses full 3D squared distance, so height counts. With the default
                    // MinDistFromCoverPos 2, a point 1 across and 2 up gives 5, which is not under
                    // 4.
                    float dist = (targetPosition - mTransform.position).sqrMagnitude;
                    if (dist < minDistFromCoverPosSqr)
                    {
                        isInCover = true;
                    }
                }
            }
            //no cover points
            else
            {
                Vector3 rayOrigin = mTransform.position + new Vector3(0f, eyeSightPosY, 0f);
                Ray ray = new Ray(rayOrigin, player.position - rayOrigin);
                RaycastHit hit;
                // Whatever the ray meets first within 1000 units, other than EnemyEyeSight
                // colliders, decides the outcome; a wall in between leaves the type unchanged.
                if (Physics.Raycast(ray, out hit, 1000, ignoreLayers))
                {
                    Debug.DrawRay(rayOrigin, (player.position - rayOrigin), Color.blue);
                    if (hit.collider.CompareTag("Player"))
                    {
                        ChangeEnemyType(EnemyTypes.Stationary);
                    }
                }
            }

            if (CanFollow)
            {//player followup
                FollowPlayerTrail();
            }

            if (CanSearchForPlayer)
            {//search for player
                SearchForPlayer();
            }
        }
    }

    void LookForCoverPositions()
    {
        switch (EnumTakingCoverMethod)
        {//different taking cover methods
            case TakingCoverMethods.ClosestCoverPoint:
                LookForClosestCoverPoint();
                break;
            case TakingCoverMethods.RandomCoverPoint:
                LookForRandomCoverPoint();
                break;
        }
    }

    /// <summary>
    /// Scans by squared distance with strict &lt;, so on a tie the lower index wins. It expects at
    /// least one cover position, because it seeds from coverPositions[0].
    /// </summary>
    void LookForClosestCoverPoint()
    {
        selectedCoverPosition = coverPositions[0];
        float oldMagnitude = (coverPositions[0] - mTransform.position).sqrMagnitude;

        for (int i = 0; i < coverPositions.Length; i++)
        {//find the closest distance coverpoint
            float newMagnitude = (coverPositions[i] - mTransform.position).sqrMagnitude;
            if (newMagnitude < oldMagnitude)
            {
                selectedCoverPosition = coverPositions[i];
                oldMagnitude = newMagnitude;
            }
        }
    }
 
    void LookForRandomCoverPoint()
    {
        // The int Random.Range never returns Length, so the index is in range whenever the array
        // is non-empty.
        int selectedCover = UnityEngine.Random.Range(0, coverPositions.Length);
        selectedCoverPosition = coverPositions[selectedCover];
    }

    void MoveToCoverPosition()
    {

    }

    void FollowPlayerTrail()
    {

    }
    
    void SearchForPlayer()
    {

    }
    #endregion

    #region -----Events-----
    /// <summary>
    /// Takes a bullet from the EnemyBullet pool and returns without firing when the pool gives
    /// none. Position and rotation are set before SetActive, so the bullet is placed before it is
    /// enabled.
    /// </summary>
    public void EventShootBullet()
    {
        if (GenericSingleton<ScManager>.Instance.IsMissionStarted)
        {
            GameObject bulletGO = GenericSingleton<PoolingManager>.Instance.FncGetPooledObject(PoolingManager.PoolType.EnemyBullet);
            if (bulletGO == null) { return; }
            bulletGO.transform.position = BulletSpawner.position;
            bulletGO.transform.rotation = BulletSpawner.rotation;
            // Each axis gets a random value in ±BulletSpread, with Offset added on x and y, scaled
            // by 0.001 and added to the spawner's forward. At spread 5 that is at most 0.005 per
            // axis, roughly a quarter degree. Setting forward replaces the rotation set just
            // before.
            bulletGO.transform.forward = BulletSpawner.transform.forward + (new Vector3(UnityEngine.Random.Range(-BulletSpread, BulletSpread) + Offset.x,
                                                UnityEngine.Random.Range(-BulletSpread, BulletSpread) + Offset.y,
                                                UnityEngine.Random.Range(-BulletSpread, BulletSpread)) * 0.001f);
            bulletGO.SetActive(true);

            BulletSpawner.GetChild(0).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Acts only on the change from unseen to seen, so EnemyEyeSight can call it every frame
    /// without resending the marker sprite. Sprite 1 marks alert and sprite 0 marks casual.
    /// </summary>
    public void FncPlayerInSight()
    {
        if (!IsPlayerInSight)
        {
            IsPlayerInSight = true;
            EnumEnemyState = EnemyStates.Alert;
            mapMarkerScript.FncChangeMarkerSprite(1);
        }
    }    
    public void FncPlayerOutOfSight()
    {
        if (IsPlayerInSight)
        {
            IsPlayerInSight = false;
            EnumEnemyState = EnemyStates.Casual;
            mapMarkerScript.FncChangeMarkerSprite(0);
        }
    }
    #endregion

    #region -----Reusable-----
    /// <summary>
    /// Asks the CharacterController first, then casts down from the collider's centre.
    /// DistanceToGround is therefore measured from the centre, so a body 2 units tall needs about 1
    /// for the ray to reach the floor. RotateCharacter calls this only when a controller is cached.
    /// </summary>
    public bool GroundChecking()
    {//ground check
        if (GetComponent<Collider>())
        {
            if (mCharacterController.isGrounded)
            {
                return true;
            }

            RaycastHit hit;
            if (Physics.Raycast(GetComponent<Collider>().bounds.center, -Vector3.up, out hit, DistanceToGround + 0.1f))
            {//check if ground is close
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Restores the spawn pose, stops Rigidbody motion and resets type and cover state.
    /// FncPlayerOutOfSight then returns state and marker to Casual, and DamageManager refills
    /// health. The route index and the timers are kept.
    /// </summary>
    public void FncResetEnemy()
    {
        mTransform.position = startPos;
        mTransform.rotation = startRot;

        mRigidbody.velocity = Vector3.zero;
        mRigidbody.angularVelocity = Vector3.zero;

        // A guard that took cover or turned stationary starts again as it spawned.
        EnumEnemyType = startEnemyType;
        isInCover = false;
        selectedCoverPosition = Vector3.zero;
        isRotatingAllowed = true;
        fallvelocity = 0;

        FncPlayerOutOfSight();
        GetComponent<DamageManager>().FncResetHealth();
    }

    /// <summary>
    /// A shoot delay reaching 0 triggers one new pose, because the timer then stays 0 until
    /// Shooting arms it again.
    /// </summary>
    void CustomTimer()
    {
        if(timerPathPointDelay > 0)
        {
            timerPathPointDelay -= Time.deltaTime;

            if(timerPathPointDelay <= 0)
            {
                timerPathPointDelay = 0;
            }
        }

        if (timerChangeShootAnimDelay > 0)
        {
            timerChangeShootAnimDelay -= Time.deltaTime;

            if (timerChangeShootAnimDelay <= 0)
            {
                timerChangeShootAnimDelay = 0;
                SelectShootingAnim();
            }
        }
    }
    #endregion

}
