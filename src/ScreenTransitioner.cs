/*
 * Runs an in-scene transition: it fades a full-screen image to black, calls a supplied method
 * while the screen is covered, then fades back to clear. The flag names are swapped relative to
 * the methods they drive: isScreenTransitionStarting drives EndScene, the fade to black, and
 * isScreenTransitionEnding drives StartScene, the fade to clear. When EndScene reaches black it
 * swaps the flags and invokes the delegate. Update checks the second flag afterwards, so the fade
 * back begins in that same frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScreenTransitioner : MonoBehaviour
{
    public delegate void FncDelegate();
    public FncDelegate FncScreenTransitionDelegate;

    public Image ImgFader;
    public Image ImgLoading;

    public float FadeSpeed = 1.5f;
    public float MinOpacityVal = 0.05f;
    public float MaxOpacityVal = 0.95f;

    public float ImgLoadingRotateSpeed = 200f;

    public bool RotateX, RotateY, RotateZ;

    Image mImg;

    public bool isScreenTransitionStarting;
    public bool isScreenTransitionEnding;
    float loadingProgress;

    int levelId;
    string sceneName;

    void Awake()
    {
        mImg = GetComponent<Image>();

        if (!ImgFader)
        {
            ImgFader = transform.Find("Img_Fader").GetComponent<Image>();
        }
        if (!ImgLoading)
        {
            ImgLoading = GameObject.Find("Img_LoadingScene").GetComponent<Image>();
        }
    }

    void OnEnable()
    {
        // Enabling clears both flags and hides the fader, so disabling the object mid-transition
        // drops that transition and its stored delegate does not run.
        isScreenTransitionStarting = false;
        isScreenTransitionEnding = false;

        ImgFader.gameObject.SetActive(false);
    }

    void Update()
    {
        if (isScreenTransitionStarting)
        {
            EndScene();
        }

        if (isScreenTransitionEnding)
        {
            StartScene();
        }

        RotateImgLoading();
    }

    void RotateImgLoading()
    {
        if (ImgLoading)
        {
            if (RotateX)
            {
                // The rotation is in degrees per second, scaled by deltaTime, unlike SceneFader's
                // per-frame turn.
                ImgLoading.transform.Rotate(Vector3.right, ImgLoadingRotateSpeed * Time.deltaTime);
            }
            if (RotateY)
            {
                ImgLoading.transform.Rotate(Vector3.up, ImgLoadingRotateSpeed * Time.deltaTime);
            }
            if (RotateZ)
            {
                ImgLoading.transform.Rotate(Vector3.forward, ImgLoadingRotateSpeed * Time.deltaTime);
            }
        }
    }

    void FadeToClear()
    {
        ImgFader.color = Color.Lerp(ImgFader.color, Color.clear, FadeSpeed * Time.deltaTime);
    }

    void FadeToBlack()
    {
        ImgFader.color = Color.Lerp(ImgFader.color, Color.black, FadeSpeed * Time.deltaTime);
    }

    void StartScene()
    {
        FadeToClear();

        if (ImgFader.color.a <= 0.8f && ImgLoading)
        {
            ImgLoading.gameObject.SetActive(false);
        }

        if (ImgFader.color.a <= MinOpacityVal)
        {
            ImgFader.color = Color.clear;
            ImgFader.enabled = false;
            ImgFader.gameObject.SetActive(false);
            isScreenTransitionEnding = false;
        }
    }

    void EndScene()
    {
        ImgFader.gameObject.SetActive(true);
        ImgFader.enabled = true;
        FadeToBlack();
        if (ImgFader.color.a >= MaxOpacityVal)
        {
            ImgFader.color = Color.black;
            if (ImgLoading)
            {
                ImgLoading.gameObject.SetActive(true);
            }

            isScreenTransitionEnding = true;
            isScreenTransitionStarting = false;

            // Called with no null check: FncStartScreenTransition must have supplied a method, or
            // this throws NullReferenceException when the screen reaches black.
            FncScreenTransitionDelegate();
        }
    }

    /// <summary>
    /// Pass true to start fading at once. Passing false only stores the delegate, and a later call
    /// with true replaces it.
    /// </summary>
    public void FncStartScreenTransition(FncDelegate fncScreenTransitionDelegate, bool isTransitionStarting)
    {
        FncScreenTransitionDelegate = fncScreenTransitionDelegate;
        isScreenTransitionStarting = isTransitionStarting;
    }

}
