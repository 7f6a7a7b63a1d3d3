/*
 * Holding T glides a camera toward one of the level buttons while keeping the camera's height. The
 * glide continues each frame until a MoveTime countdown, restarted on every frame T is held, runs
 * out.
 */
using UnityEngine;

public class Test : MonoBehaviour
{  
    public Transform RtsCamera;
    public Transform LevelBtnsHolder;
    public int CurrentLevel;
    private bool canMove;
    private Transform myTransform;
    private Vector3 targetPos;

    public float MoveSpeed = 5f;
    public float MoveTime = 2f;
    private float timerMoveStop;

    private void Awake()
    {
        myTransform = transform;
    }

    private void Update()
    {
      
        CustomTimer();

        if (Input.GetKey(KeyCode.T))
        {
           
            canMove = true;
            timerMoveStop = MoveTime;

            if (CurrentLevel == 0) //USING THIS TO DEBUG
            {
                // With CurrentLevel 0, this picks the last unlocked button from a saved count kept
                // per scene; for example, a count of 3 selects child index 2.
                targetPos = LevelBtnsHolder.GetChild(PlayerPrefs.GetInt(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "TotalLevelsUnlocked") -1 ).position;
            }
            else
            {
                targetPos = LevelBtnsHolder.GetChild(CurrentLevel - 1).position;
            }

            targetPos.y = RtsCamera.position.y;
           
        }

        

        if (canMove)
        {
            // Lerping from the current position with factor MoveSpeed times deltaTime eases the
            // motion, so the camera slows as it nears the target.
            RtsCamera.position = Vector3.Lerp(RtsCamera.position, targetPos, MoveSpeed * Time.deltaTime);
        }
    }

    void CustomTimer()
    {
        if (timerMoveStop > 0)
        {
            timerMoveStop -= Time.deltaTime;
            if (timerMoveStop <= 0)
            {
                timerMoveStop = 0;
                canMove = false;
            }
        }
    }
}
