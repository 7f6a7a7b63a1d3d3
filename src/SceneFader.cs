/*
 * Fades a full-screen image out when a scene opens and back to black before the next scene shows,
 * with a spinning loading image in between. isSceneStarting begins true, so every scene fades in
 * from whatever colour the fader holds. FncLoadScene sets isSceneEnding and starts an async load
 * whose activation is held until EndScene reaches black and clears the flag. The last instance to
 * run Awake becomes the static Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneFader : MonoBehaviour {

    public static SceneFader Instance;

    public Image ImgFader;
    public Image ImgLoadingScene;

    public float FadeSpeed = 1.5f;
    public float MinOpacityVal = 0.05f;
    public float MaxOpacityVal = 0.95f;

    bool isSceneStarting = true;
    bool isSceneEnding;
    float loadingProgress;

    int levelId;
    string sceneName;

    void Awake()
    {
        Instance = this;

        if (!ImgFader)
        {
            // transform.Find searches only direct children for the fader, while GameObject.Find
            // searches active objects across the whole scene. If either name is missing, this
            // throws NullReferenceException.
            ImgFader = transform.Find("Img_Fader").GetComponent<Image>();
        }
        if (!ImgLoadingScene)
        {
            ImgLoadingScene = GameObject.Find("Img_LoadingScene").GetComponent<Image>();
        }
    }

    void Update()
    {
        if (isSceneStarting)
        {
            StartScene();
        }

        if (isSceneEnding)
        {
            EndScene();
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

        // The loading image hides once the fader is at most 80% opaque, before the fade has
        // finished.
        if (ImgFader.color.a <= 0.8f)
        {
            ImgLoadingScene.gameObject.SetActive(false);
        }

        if (ImgFader.color.a <= MinOpacityVal)
        {
            ImgFader.color = Color.clear;
            ImgFader.enabled = false;
            isSceneStarting = false;
        }
    }

    void EndScene()
    {
        ImgFader.enabled = true;

        FadeToBlack();
        if (ImgFader.color.a >= MaxOpacityVal)
        {
            ImgFader.color = Color.black;
            ImgLoadingScene.gameObject.SetActive(true);

            isSceneEnding = false;
        }
    }

    public void FncLoadScene(string scName)
    {
        sceneName = scName;

        isSceneEnding = true;
        // Loading starts at once alongside the fade to black; the new scene activates only once the
        // screen is black.
        StartCoroutine(LoadNewScene(sceneName));
    }

    IEnumerator LoadNewScene(string sceneName)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
        async.allowSceneActivation = false;

        while (async.isDone == false)
        {
            // While activation is held, Unity's reported progress stops at 0.9.
            loadingProgress = async.progress;
            async.allowSceneActivation = !isSceneEnding;

            // Image rotation
            ImgLoadingScene.rectTransform.Rotate(Vector3.forward, 50f);
            yield return null;
        }
    }
}
