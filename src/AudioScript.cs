using UnityEngine;

/// <summary>
/// Plays the game's sounds; kept across scenes.
/// </summary>
public class AudioScript : MonoBehaviour
{
    public static AudioScript instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void PlaySound(AudioClip clip)
    {
        GetComponent<AudioSource>().PlayOneShot(clip);
    }
}
