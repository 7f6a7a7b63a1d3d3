using UnityEngine;

public class PlayerHandler : MonoBehaviour
{
    // inhale and exhale sound files are loaded from the inspector in Unity
    public AudioClip SoundInhale;
    public AudioClip SoundExhale;

    /// <summary>
    /// stays null if this GameObject has no AudioSource, and then both play calls throw.
    /// </summary>
    AudioSource audioSource;


    // Start is called before the first frame update
    void Start()
    {
        // gets the AudioSource component for this GameObject
        audioSource = GetComponent<AudioSource>();
    }

    // plays the Inhale sound
    public void FncInhale()
    {
        // PlayOneShot layers over any sound still playing instead of cutting it off.
        audioSource.PlayOneShot(SoundInhale);
    }

    // plays the Exhale sound
    public void FncExhale()
    {
        audioSource.PlayOneShot(SoundExhale);
    }
}
