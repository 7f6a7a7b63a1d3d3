/*
 * Drives the level selection map: it shows each level button's state from PlayerPrefs, passes
 * presses to UiManager, and glides the RTS camera toward the furthest unlocked level. Awake caches
 * the buttons, OnEnable refreshes them and sets the camera target, and Start snaps the camera to
 * that target. Update then lerps the camera only while the countdown set by FncMoveRtsCamera runs.
 * Every PlayerPrefs key starts with the active scene's name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UiLevelManager : MonoBehaviour
{
    public Transform LevelButtonHolder;
    private Transform[] levelButtons;

    public Transform RtsCameraTransform;
    private bool canRtsCameraMove;
    private Vector3 rtsCameraTargetPos, prevRtsCameraPos, curRtsCameraPos;
    private float timerRtsCameraMoveStop;
    public float RtsCameraMoveSpeed = 3f, RtsCameraMoveStopTime = 2f;

    private void Awake()
    {
        // Hides every sibling of the holder and shows the holder itself, then caches its children
        // as the buttons in sibling order.
        levelButtons = new Transform[LevelButtonHolder.childCount];
        for (int i = 0; i < LevelButtonHolder.parent.childCount; i++)
        {
            LevelButtonHolder.parent.GetChild(i).gameObject.SetActive(false);
        }
        LevelButtonHolder.gameObject.SetActive(true);

        for (int i = 0; i < levelButtons.Length; i++)
        {
            levelButtons[i] = LevelButtonHolder.GetChild(i);
        }

        // Falls back to ScManager's RTS camera when none is assigned or the assigned one lacks the
        // RtsCamera tag.
        if (!RtsCameraTransform)
        {
            RtsCameraTransform = GenericSingleton<ScManager>.Instance.RtsCamera.transform;
        }
        else if(!RtsCameraTransform.CompareTag("RtsCamera"))
        {
            RtsCameraTransform = GenericSingleton<ScManager>.Instance.RtsCamera.transform;
        }
    }

    void OnEnable()
    {
        for (int i = 0; i < levelButtons.Length; i++)
        {
            CheckLevelStatus(levelButtons[i], levelButtons[i].GetSiblingIndex());
        }
        FncMoveRtsCamera();
    }

    public void FncBtnPress(Button btn)
    {
        // A button's sibling index is its level id, both for the status check and for the
        // selection sent to UiManager.
        CheckLevelStatus(btn.transform, btn.transform.GetSiblingIndex());
        SelectLevel(btn.transform.GetSiblingIndex());
    }

    void HideAllLevelStatusImages(Transform btnTransform)
    {
        btnTransform.GetChild(0).gameObject.SetActive(false);
        btnTransform.GetChild(1).gameObject.SetActive(false);
        btnTransform.GetChild(1).GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        btnTransform.GetChild(2).gameObject.SetActive(false);
    }

    void CheckLevelStatus(Transform btnTransform, int btnSiblingIndex)
    {
        // A level is open when its index is at most the stored unlock count, so with no saved
        // value GetInt gives 0 and the first button is open. Open buttons show child 0 when the
        // level's flag is 1 and child 1 otherwise; locked ones show child 1 faded to alpha 100
        // plus child 2, and can't be pressed.
        if (btnSiblingIndex <= PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "TotalLevelsUnlocked"))
        {
            if (PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "LevelId" + btnSiblingIndex) == 1)
            {
                btnTransform.GetChild(0).gameObject.SetActive(true);
                btnTransform.GetChild(1).gameObject.SetActive(false);
                btnTransform.GetChild(2).gameObject.SetActive(false);
                btnTransform.GetComponent<Button>().interactable = true;
            }
            else
            {
                btnTransform.GetChild(0).gameObject.SetActive(false);
                btnTransform.GetChild(1).gameObject.SetActive(true);
                btnTransform.GetChild(2).gameObject.SetActive(false);
                btnTransform.GetComponent<Button>().interactable = true;
            }
            btnTransform.GetChild(1).GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        }
        else
        {
            btnTransform.GetChild(0).gameObject.SetActive(false);
            btnTransform.GetChild(1).gameObject.SetActive(true);
            btnTransform.GetChild(1).GetComponent<Image>().color = new Color32(255, 255, 255, 100);
            btnTransform.GetChild(2).gameObject.SetActive(true);
            btnTransform.GetComponent<Button>().interactable = false;
        }
    }

    void SelectLevel(int lvlId)
    {
        GenericSingleton<UiManager>.Instance.FncSelectLevel(lvlId);
    }

    void Start()
    {
        if (!RtsCameraTransform)
        {
            RtsCameraTransform = GenericSingleton<ScManager>.Instance.RtsCamera.transform;
        }
        else if (!RtsCameraTransform.CompareTag("RtsCamera"))
        {
            RtsCameraTransform = GenericSingleton<ScManager>.Instance.RtsCamera.transform;
        }
        // OnEnable ran before Start and set the target, so the camera jumps there now, and the 0.1
        // countdown then ends gliding almost at once.
        timerRtsCameraMoveStop = 0.1f;
        InstantRtsCameraMove();
    }

    void Update()
    {
        CustomTimer();
        MoveRtsCamera();
    }

    void MoveRtsCamera()
    {
        if (RtsCameraMoveSpeed > 0f)
        {
            LerpRtsCamera();
        }
    }

    void LerpRtsCamera()
    {
        if (canRtsCameraMove)
        {
            prevRtsCameraPos = curRtsCameraPos;
            curRtsCameraPos = RtsCameraTransform.position;
            // Lerp closes a fixed share of the remaining gap each frame. Example: speed 3 at 0.02
            // per frame moves the camera 6 percent of the way.
            RtsCameraTransform.position = Vector3.Lerp(RtsCameraTransform.position, rtsCameraTargetPos, RtsCameraMoveSpeed * Time.deltaTime);
        }
    }

    void InstantRtsCameraMove()
    {
        RtsCameraTransform.position = rtsCameraTargetPos;
    }

    public void FncMoveRtsCamera()
    {
        canRtsCameraMove = true;
        // Gliding lasts RtsCameraMoveStopTime seconds, after which CustomTimer clears
        // canRtsCameraMove.
        timerRtsCameraMoveStop = RtsCameraMoveStopTime;
        // Targets the button at the unlock count, or the last button once that count reaches the
        // number of buttons. Example: with 10 buttons, a stored 3 picks button 3 and a stored 10
        // picks button 9.
        if (PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "TotalLevelsUnlocked") < LevelButtonHolder.childCount)
        {
            rtsCameraTargetPos = LevelButtonHolder.GetChild(PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "TotalLevelsUnlocked")).position;
        }
        else
        {
            rtsCameraTargetPos = LevelButtonHolder.GetChild(PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "TotalLevelsUnlocked") - 1).position;
        }
        // Keeps the camera's height so it moves only across the map.
        rtsCameraTargetPos.y = RtsCameraTransform.position.y;
        // A speed of zero or less turns off gliding, so the camera jumps to the target instead.
        if(RtsCameraMoveSpeed <= 0f)
        {
            InstantRtsCameraMove();
        }
    }

    void CustomTimer()
    {
        if (timerRtsCameraMoveStop > 0f)
        {
            timerRtsCameraMoveStop -= Time.deltaTime;
            if (timerRtsCameraMoveStop <= 0f)
            {
                timerRtsCameraMoveStop = 0f;
                canRtsCameraMove = false;
            }
        }
    }
}
