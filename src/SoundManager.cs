using UnityEngine;

/// <summary>
/// Plays the game's music and sounds while sound is on.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioSource startMusic;
    public AudioSource gamingMusic;
    public AudioSource failedSound;
    public AudioSource passedLevelSound;

    void Play(AudioSource source)
    {
        if (DataBus.Instance.IsSoundOn)
            source.Play();
    }

    public void PlayStartMusic()
    {
        Play(startMusic);
    }

    public void StopStartMusic()
    {
        startMusic.Stop();
    }

    public void PlayGamingMusic()
    {
        Play(gamingMusic);
    }

    public void StopGamingMusic()
    {
        gamingMusic.Stop();
    }

    public void PlayFailedSound()
    {
        Play(failedSound);
    }

    public void PlayPassedLevelSound()
    {
        Play(passedLevelSound);
    }
}
