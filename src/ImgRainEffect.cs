/*
 * Runs a timed rain cycle on a scrolling RawImage overlay with matching audio, but only after the
 * mission has started and while the rain setting is on. CustomTimer drives three countdowns (dry
 * spell, rainfall and thunder gap) and raises the isRainStarting and isRainEnding flags. Update
 * then lets StartRain and EndRain fade the image colour and audio volume one step per frame, until
 * a threshold snaps them to their end values and clears the flag. isRaining stays true through the
 * fade-out, so the texture keeps scrolling and thunder keeps sounding until EndRain finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImgRainEffect : MonoBehaviour
{
    AudioSource mAudioSource;
    public AudioClip SoundRain, SoundThunder;

    [Space(5)]
    public Color InitialColor = new Color(1f, 1f, 1f, 0f);
    public Color TargetColor = Color.white;
    [Space(5)]
    public float FadeSpeed = 2f;
    public float MinOpacityVal = 0.05f;
    public float MaxOpacityVal = 0.95f;

    [Space(5)]
    public Vector2 RainfallTimeRange = new Vector2(10f, 15f);
    public Vector2 RainStopTimeRange = new Vector2(15f, 20f);
    public Vector2 ThunderTimeGap = new Vector2(1f, 5f);

    [Space(5)]
    public Vector2 Speed = new Vector2(0.0f, 2f);

    [SerializeField]
    private float timerRaining;
    [SerializeField]
    private float timerNotRaining;
    [SerializeField]
    private float timerTillThunder;

    RawImage rImgRain;
    bool isRaining;
    bool isRainStarting, isRainEnding;

    void Awake()
    {
        if (GetComponent<AudioSource>())
        {
            mAudioSource = GetComponent<AudioSource>();
        }

        if (GetComponent<RawImage>())
        {
            rImgRain = GetComponent<RawImage>();
            rImgRain.color = InitialColor;
        }
    }

    void OnEnable()
    {
        // Rolls the first dry spell, 15 to 20 seconds with the default range, so rain never starts
        // the moment the object is enabled.
        timerNotRaining = Random.Range(RainStopTimeRange.x, RainStopTimeRange.y);
    }

    void Update()
    {
        if (GenericSingleton<ScManager>.Instance.IsMissionStarted)
        {
            // A missing key reads as 0, so rain stays off until the setting stores 1. While the
            // setting is off, ResetRain runs every frame and re-rolls the dry spell, so turning
            // rain on always waits a full dry spell.
            if (PlayerPrefs.GetInt(Prefs.TglRain) == 1)
            {
                CustomTimer();

                if (rImgRain)
                {
                    if (isRainStarting)
                    {
                        StartRain();
                    }

                    if (isRainEnding)
                    {
                        EndRain();
                    }

                    if (isRaining)
                    {
                        // The UV offset moves Speed units per second: with Speed (0, 2) at 60 fps,
                        // y grows by about 0.033 each frame. It is never wrapped here; only
                        // ResetRain puts it back to (0, 0, 1, 1).
                        float x = rImgRain.uvRect.x + Speed.x * Time.deltaTime;
                        float y = rImgRain.uvRect.y + Speed.y * Time.deltaTime;
                        rImgRain.uvRect = new Rect(new Vector2(x, y), new Vector2(rImgRain.uvRect.width, rImgRain.uvRect.height));
                    }
                }
            }
            else
            {
                ResetRain();
            }
        }
    }

    void FadeIn()
    {
        // A Lerp with t = FadeSpeed * deltaTime closes a fixed share of the remaining gap each
        // frame, about 3.3% at FadeSpeed 2 and 60 fps. It therefore approaches the target but
        // never reaches it, which is why StartRain and EndRain snap once the alpha passes
        // MaxOpacityVal or MinOpacityVal.
        rImgRain.color = Color.Lerp(rImgRain.color, TargetColor, FadeSpeed * Time.deltaTime);

        mAudioSource.volume = Mathf.Lerp(mAudioSource.volume, 1f, FadeSpeed * Time.deltaTime);
    }

    void FadeOut()
    {
        rImgRain.color = Color.Lerp(rImgRain.color, InitialColor, FadeSpeed * Time.deltaTime);

        mAudioSource.volume = Mathf.Lerp(mAudioSource.volume, 0f, FadeSpeed * Time.deltaTime);
    }

    void StartRain()
    {
        rImgRain.enabled = true;

        FadeIn();
        if (rImgRain.color.a >= MaxOpacityVal)
        {
            // Snaps to opaque white rather than to TargetColor, and these match only while
            // TargetColor keeps its default.
            rImgRain.color = Color.white;

            mAudioSource.volume = 1f;

            isRainStarting = false;
        }
    }

    void EndRain()
    {
        FadeOut();
        if (rImgRain.color.a <= MinOpacityVal)
        {
            rImgRain.color = Color.clear;

            mAudioSource.volume = 0f;
            mAudioSource.Stop();

            rImgRain.enabled = false;

            isRainEnding = false;
            isRaining = false;
        }
    }

    void ResetRain()
    {
        isRaining = false;
        isRainStarting = false;
        isRainEnding = false;
        timerNotRaining = Random.Range(RainStopTimeRange.x, RainStopTimeRange.y);

        rImgRain.color = InitialColor;
        rImgRain.uvRect = new Rect(Vector2.zero, Vector2.one);
        rImgRain.enabled = false;

        mAudioSource.volume = 0f;
        mAudioSource.Stop();
    }

    void CustomTimer()
    {
        if (timerNotRaining > 0f)
        {
            timerNotRaining -= Time.deltaTime;
            // The dry spell is over, so this rolls the rainfall length and the first thunder gap,
            // raises the start flag and plays whatever clip the AudioSource already holds.
            if (timerNotRaining <= 0f)
            {
                timerNotRaining = 0f;

                timerRaining = Random.Range(RainfallTimeRange.x, RainfallTimeRange.y);
                timerTillThunder = Random.Range(ThunderTimeGap.x, ThunderTimeGap.y);

                isRainStarting = true;
                isRaining = true;

                mAudioSource.Play();
            }
        }

        if (timerRaining > 0f)
        {
            timerRaining -= Time.deltaTime;
            if (timerRaining <= 0f)
            {
                timerRaining = 0f;
                // The next dry spell is rolled as the rain ends, so its countdown already runs
                // during the fade-out.
                timerNotRaining = Random.Range(RainStopTimeRange.x, RainStopTimeRange.y);
                isRainEnding = true;
            }
        }

        if (timerTillThunder > 0f && SoundThunder && isRaining)
        {
            timerTillThunder -= Time.deltaTime;
            if (timerTillThunder <= 0f)
            {
                timerTillThunder = 0f;
                // The gap is re-rolled at once, so thunder repeats every 1 to 5 seconds by
                // default. PlayOneShot layers it over the rain audio without replacing the
                // source's clip.
                timerTillThunder = Random.Range(ThunderTimeGap.x, ThunderTimeGap.y);

                mAudioSource.PlayOneShot(SoundThunder);
            }
        }



    }


}
