using UnityEngine;

/// <summary>
/// Plays the jingle for a level-up or an unlocked achievement from its own AudioSource.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class LevelUpSoundManager : MonoSingleton<LevelUpSoundManager>
{
    /// <summary>
    /// Silent while the music volume is 0, like MusicManager.
    /// </summary>
    public void PlayMusic()
    {
        if (MonoSingleton<UserProfile>.inst.MusicVolume == 0)
        {
            return;
        }
        audio.volume = MonoSingleton<UserProfile>.inst.MusicVolume;
        audio.Play();
    }
}
