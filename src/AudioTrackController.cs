/*
 * Plays music through a single AudioSource and holds itself in a static singleton field the way
 * AudioManager does. It starts and stops playback, swaps in the win track or a random loss track,
 * changes pitch, and shows or hides its own GameObject.
 */
using UnityEngine;

public class AudioTrackController : MonoBehaviour
{
    public static AudioTrackController instance = null;

    [SerializeField]
    private AudioSource player;
    [SerializeField]
    private AudioClip winTrack;
    [SerializeField]
    private AudioClip[] lossTracks;

    void Awake()
    {
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy(gameObject);
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Play()
    {
        player.Play();
    }

    public void Stop()
    {
        player.Stop();
    }

    public void PlayWinTrack()
    {
        player.clip = winTrack;
        // The win track starts 7.21 seconds into its clip rather than at the beginning.
        player.time = 7.21f;
        player.Play();
    }

    public void PlayLossTracks()
    {
        // The integer form of Random.Range excludes the maximum, so indices run from 0 to Length -
        // 1; an empty array makes the lookup below throw.
        int randomIndex = UnityEngine.Random.Range(0, lossTracks.Length);
        player.clip = lossTracks[randomIndex];
        player.Play();
    }

    public void SetAudioSourcePitch(float pitch)
    {
        player.pitch = pitch;
    }
}
