/*
 * Passes UI values straight into exposed AudioMixer parameters and switches between the paused and
 * unpaused snapshots.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioMixController : MonoBehaviour
{
    public AudioMixer masterMixer;
    public AudioMixerSnapshot paused;
    public AudioMixerSnapshot unpaused;

    public void SetMasterLevel(float lv)
    {
        masterMixer.SetFloat("MasterVolume", lv);
    }

    public void SetSFXLevel(float lv)
    {
        masterMixer.SetFloat("SFXVolume", lv);
    }

    public void SetMusicLevel(float lv)
    {
        masterMixer.SetFloat("MusicVolume", lv);
    }

    /// <summary>
    /// ClearFloat hands the parameter back to snapshot control; MasterVolume is left as it was set.
    /// </summary>
    public void ClearVolume()
    {
        masterMixer.ClearFloat("MusicVolume");
        masterMixer.ClearFloat("SFXVolume");
    }

    public void SetLowpass()
    {
        // The switch to the paused snapshot is almost instant (0.01 s), while the return to
        // unpaused fades over 0.1 s.
        paused.TransitionTo(0.01f);
    }

    public void SetHighpass()
    {
        unpaused.TransitionTo(0.10f);
    }
}
