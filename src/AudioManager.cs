/*
 * Plays interface sounds on one AudioSource and game announcements and roulette numbers on
 * another, by picking a clip by enum or index, assigning it and calling Play. Each call replaces
 * the source's current clip, so a new sound cuts off the one before it on the same source. Mute
 * switches all three sources together.
 */
using UnityEngine;

/// <summary>
/// Plays the interface sounds (Music) and the game's announcements (Effects), each on its own
/// source; the wheel sound is played by the games themselves.
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// The scene lookup runs on first use and its result is cached; while no AudioManager exists it
    /// stays null and the lookup runs again on each access.
    /// </summary>
    public static AudioManager Instance { get { if (audioManager == null) { audioManager = FindObjectOfType<AudioManager>(); } return audioManager; } }

    static AudioManager audioManager;

    public AudioSource effectsAudioSource;
    public AudioSource musicAudioSource;
    public AudioSource wheelSpinSound;

    public AudioClip wheelSpinClipTC, wheelSpinClipSTW, wheelSpinClipJJ, wheelR;

    public AudioClip buttonClip, chipsClip, undoClip;

    public AudioClip blackClip, finalChanceClip, greenClip, noMoreBetClip, placeBetsClip, redClip, wheel2Clip, winClip, winJJClip;

    // One clip a roulette number, 0 to 36 and 37 for double zero.
    public AudioClip[] numberClips;

    public void PlayMusic(Music music)
    {
        // An enum value with no case leaves the previous clip on the source, so Play replays
        // whatever was last set.
        switch (music)
        {
            case Music.BUTTON:
                musicAudioSource.clip = buttonClip;
                break;
            case Music.CHIPS:
                musicAudioSource.clip = chipsClip;
                break;
            case Music.UNDO:
                musicAudioSource.clip = undoClip;
                break;
        }
        musicAudioSource.Play();
    }

    public void PlayEffects(Effects effect)
    {
        // Announcements and number calls share effectsAudioSource, so a number called right after
        // "red" cuts the colour off.
        switch (effect)
        {
            case Effects.BLACK:
                effectsAudioSource.clip = blackClip;
                break;
            case Effects.FINAL_CHANCE:
                effectsAudioSource.clip = finalChanceClip;
                break;
            case Effects.GREEN:
                effectsAudioSource.clip = greenClip;
                break;
            case Effects.NO_MORE_BET:
                effectsAudioSource.clip = noMoreBetClip;
                break;
            case Effects.PLACE_BETS:
                effectsAudioSource.clip = placeBetsClip;
                break;
            case Effects.RED:
                effectsAudioSource.clip = redClip;
                break;
            case Effects.WHEEL2:
                effectsAudioSource.clip = wheel2Clip;
                break;
            case Effects.WIN:
                effectsAudioSource.clip = winClip;
                break;
            case Effects.WIN_JJ:
                effectsAudioSource.clip = winJJClip;
                break;
        }
        effectsAudioSource.Play();
    }

    public void PlayNumberSounds(int number)
    {
        // The number is used as the array index as it stands: 37 plays the double-zero clip, and a
        // number outside the array throws.
        effectsAudioSource.clip = numberClips[number];
        effectsAudioSource.Play();
    }

    /// <summary>
    /// Takes the sense Header's AudioSource loop uses: true lets the sources play, false silences
    /// them.
    /// </summary>
    public void Mute(bool enable)
    {
        effectsAudioSource.enabled = enable;
        musicAudioSource.enabled = enable;
        // wheelSpinSound is switched with the others, so muting also covers the wheel sound the
        // games play through it.
        wheelSpinSound.enabled = enable;
    }
}
