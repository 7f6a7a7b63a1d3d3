/*
 * Each frame, ChangeColor checks the alpha first, and then FadeOut lerps toward FinalColor using
 * scaled or unscaled time. With Unscaled, the fade continues while Time.timeScale is 0, as in a
 * paused game. The fade only ends if FinalColor's alpha is at or below MinFadeToClearColor, which
 * the default alpha of 0 meets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Fades an image from its starting colour toward FinalColor, then hides or destroys its object as
/// DestroyMethod says; the colour is restored on each enable.
/// </summary>
public class UiFader : MonoBehaviour
{
    public enum DestroyMethods
    {
        Hide,
        Destroy
    }

    public enum TimerTypes
    {
        Scaled,
        Unscaled
    }

    public DestroyMethods DestroyMethod;
    public TimerTypes TimerType;

    public float FadeSpeed = 2f;
    public float MinFadeToClearColor = 0.05f;
    public float MaxFadeToOpaqueColor = 0.95f;
    public Color FinalColor = new Color(1f, 1f, 1f, 0f);

    Color startColor;
    Image img;

    void Awake()
    {
        img = GetComponent<Image>();
        startColor = img.color;
    }

    void OnEnable()
    {
        img.color = startColor;
    }

    void Update()
    {
        ChangeColor();
    }

    void ChangeColor()
    {
        if (img.color.a <= MinFadeToClearColor)
        {
            img.color = Color.clear;
            if (DestroyMethod == DestroyMethods.Destroy)
            {
                // Destroy takes effect after the current frame, so FadeOut below still runs once.
                Destroy(img.gameObject);
            }
            else
            {
                img.gameObject.SetActive(false);
            }
        }

        FadeOut();
    }

    void FadeOut()
    {
        if (TimerType == TimerTypes.Scaled)
        {
            img.color = Color.Lerp(img.color, FinalColor, Time.deltaTime * FadeSpeed);
        }
        else if (TimerType == TimerTypes.Unscaled)
        {
            img.color = Color.Lerp(img.color, FinalColor, Time.unscaledDeltaTime * FadeSpeed);
        }
    }

}
