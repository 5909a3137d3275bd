using UnityEngine;

/// <summary>
/// Plays the background music and holds the effects source; both volumes follow the settings.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    private const string BACKGROUND_MUSIC = "Sounds/Background";

    private AudioSource _bgSource;
    private AudioSource _sfxSource;

    /// <summary>
    /// Runs once per session: later calls (each return to the login screen) keep the music playing.
    /// </summary>
    public void Initilize()
    {
        if (_bgSource != null)
        {
            return;
        }
        _bgSource = gameObject.AddComponent<AudioSource>();
        _bgSource.playOnAwake = false;
        _bgSource.loop = true;
        _bgSource.clip = Resources.Load<AudioClip>(BACKGROUND_MUSIC);
        _sfxSource = gameObject.AddComponent<AudioSource>();
        _sfxSource.playOnAwake = false;

        SetBackgroundSoundVolume(Singleton<Config>.Instance.BgVolume);
        SetSfxSoundVolume(Singleton<Config>.Instance.SfxVolume);
        _bgSource.Play();
    }

    public void SetBackgroundSoundVolume(float volume)
    {
        if (_bgSource != null)
        {
            _bgSource.volume = volume;
        }
    }

    public void SetSfxSoundVolume(float volume)
    {
        if (_sfxSource != null)
        {
            _sfxSource.volume = volume;
        }
    }
}
