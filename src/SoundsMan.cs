/*
 * Plays the game's sounds through three audio sources. One-shot effects go through sfxSource, with
 * clips picked by enum value or taken from the named clip fields. The in-game music plays looped
 * on musicSource, and endingTimeSource can be stopped.
 */
using UnityEngine;

public class SoundsMan : Singleton<SoundsMan>
{
    public enum SFXType
    {
        Click,
        Go,
        Horn,
        Shot,
    }

    public enum GeneralGameSounds
    {
        MissionCompleted,
    }

    public AudioSource sfxSource, musicSource, endingTimeSource;

    /// <summary>
    /// Indexed by SFXType and GeneralGameSounds.
    /// </summary>
    public AudioClip[] sfxClips, generalGameClips;
    public AudioClip metersOkClip, checkpointClip, inGameMusic;

    public void PlaySFX(SFXType type)
    {
        // The enum value is the array index: Horn is 2, so it plays sfxClips[2]. The clip array
        // must follow the enum's order.
        sfxSource.PlayOneShot(sfxClips[(int)type]);
    }

    public void PlayGeneralGameSound(GeneralGameSounds sound)
    {
        sfxSource.PlayOneShot(generalGameClips[(int)sound]);
    }

    public void PlayMetersOk()
    {
        sfxSource.PlayOneShot(metersOkClip);
    }

    public void PlayCheckpointSound()
    {
        sfxSource.PlayOneShot(checkpointClip);
    }

    public void StopEndingTimeSound()
    {
        endingTimeSource.Stop();
    }

    public bool IsInGameMusicPlaying()
    {
        return musicSource.isPlaying;
    }

    public void PlayInGameMusic()
    {
        musicSource.clip = inGameMusic;
        musicSource.loop = true;
        // Looping keeps the music playing until something stops the source, and
        // IsInGameMusicPlaying reports that.
        musicSource.Play();
    }
}
