/*
 * Keeps the sound and music mute settings in PlayerPrefs and applies them. Sound mute sets the
 * global AudioListener.volume. Music mute sets mute on the AudioSource found on a persistent
 * object. Awake loads both flags and subscribes to the PublishingService mute events, and
 * OnDestroy removes those handlers again.
 */
using UnityEngine;


public class SoundManager : MonoBehaviour
{

    /// <summary>
    /// PlayerPrefs keys. Values are 1 for muted and 0 for unmuted. A missing key reads as 0, so the
    /// default is unmuted.
    /// </summary>
    private const string SoundMuteKey = "SoundMute";
    private const string MusicMuteKey = "MusicMute";


    AudioSource bgMusic;

    UnityEngine.UI.Toggle toggle;

    private bool soundMute;
    /// <summary>
    /// The setter saves the value first, then updates the field and applies the volume, so the
    /// stored setting and the audible state stay in step.
    /// </summary>
    public bool SoundMute
    {
        get { return soundMute; }
        set
        {
            PlayerPrefs.SetInt(SoundMuteKey, value ? 1 : 0);
            soundMute = value;
            SetVolume();

        }
    }

    private bool musicMute;
    public bool MusicMute
    {
        get { return musicMute; }
        set
        {
            PlayerPrefs.SetInt(MusicMuteKey, value ? 1 : 0);
            musicMute = value;
            SetVolume();
        }
    }

    /// <summary>
    /// Write-only. It pauses or resumes the music without touching musicMute, so a paused track
    /// stays muted or unmuted as before.
    /// </summary>
    public bool MusicPause
    {
        set
        {
            if (value)
            {
                bgMusic.Pause();
            }
            else
            {
                bgMusic.UnPause();
            }
        }
    }

    void Awake()
    {
        // bgMusic must be found before SetVolume runs, because SetVolume writes bgMusic.mute.
        bgMusic = GameObject.Find("DontDestroyOnloadObject").GetComponent<AudioSource>();
        soundMute = PlayerPrefs.GetInt(SoundMuteKey, 0) == 1;
        musicMute = PlayerPrefs.GetInt(MusicMuteKey, 0) == 1;
        SetVolume();
        PublishingService.Instance.OnMuteSound += DisableSound;
        PublishingService.Instance.OnUnmuteSound += EnableSound;

    }
    private void OnDestroy()
    {
        PublishingService.Instance.OnMuteSound -= DisableSound;
        PublishingService.Instance.OnUnmuteSound -= EnableSound;
    }

    private void SetVolume()
    {
        // AudioListener.volume is global, so sound mute also silences the music.
        AudioListener.volume = soundMute ? 0 : 1;
        bgMusic.mute = musicMute;
    }

    /// <summary>
    /// Silences everything without changing soundMute or the saved preference, so EnableSound can
    /// restore the player's own choice through SetVolume.
    /// </summary>
    public void DisableSound()
    {
        AudioListener.volume = 0;
    }

    public void EnableSound()
    {
        SetVolume();
    }
}
