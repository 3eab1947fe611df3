/*
 * Plays the background music on its own AudioSource; the music setting turns that source off.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager Instance;

    public AudioSource audioSource;
    public AudioClip musicClip;

    void Awake()
    {
        Instance = this;
    }

    public void playMusic()
    {
        if (audioSource.enabled)
        {
            audioSource.clip = musicClip;
            audioSource.Play();
        }
    }
}
