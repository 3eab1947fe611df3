/*
 * Plays the game's sound effects, each its own clip, on one AudioSource. The sound setting turns
 * that source off, and then nothing plays.
 */
using UnityEngine;

/// <summary>
/// Awake stores this script in Instance, so other scripts can call its play methods only after it
/// has woken; until then Instance is null.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    /// <summary>
    /// One source serves every effect, and PlayOneShot lets several clips overlap on it, so a new
    /// sound does not cut off one that is still playing.
    /// </summary>
    public AudioSource audioSource;
    public AudioClip clipBleed;
    public AudioClip clipBounceShot;
    public AudioClip clipConfusion;
    public AudioClip clipCrit;
    public AudioClip clipDeath;
    public AudioClip clipDeathAwaits;
    public AudioClip clipEvilLaugh;
    public AudioClip clipExplosiveShot;
    public AudioClip clipFireExplosion;
    public AudioClip clipFreeze;
    public AudioClip clipFrenzyAura;
    public AudioClip clipFrost;
    public AudioClip clipGoldLust;
    public AudioClip clipHit;
    public AudioClip clipLightning;
    public AudioClip clipPierceShot;
    public AudioClip clipPowerAura;
    public AudioClip clipPowerShot;
    public AudioClip clipPrestige;
    public AudioClip clipRainOfFire;
    public AudioClip clipReward;
    public AudioClip clipSeeingStars;
    public AudioClip clipSpawn;
    public AudioClip clipSwordDraw;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The enabled check runs on every call, so turning the sound setting off or on takes effect at
    /// the next sound, with no state kept per clip.
    /// </summary>
    private void play(AudioClip _clip)
    {
        if (audioSource.enabled)
        {
            audioSource.PlayOneShot(_clip);
        }
    }

    /// <summary>
    /// Each public play method below only forwards its own clip field to play. Adding a sound
    /// therefore needs a new clip field and a matching wrapper, and nothing else in this class
    /// changes.
    /// </summary>
    public void playBleed() { play(clipBleed); }

    public void playBounceShot() { play(clipBounceShot); }

    public void playConfusion() { play(clipConfusion); }

    public void playCrit() { play(clipCrit); }

    public void playDeath() { play(clipDeath); }

    public void playDeathAwaits() { play(clipDeathAwaits); }

    public void playEvilLaugh() { play(clipEvilLaugh); }

    public void playExplosiveShot() { play(clipExplosiveShot); }

    public void playFireExplosion() { play(clipFireExplosion); }

    public void playFreeze() { play(clipFreeze); }

    public void playFrenzyAura() { play(clipFrenzyAura); }

    public void playFrost() { play(clipFrost); }

    public void playGoldLust() { play(clipGoldLust); }

    public void playHit() { play(clipHit); }

    public void playLightning() { play(clipLightning); }

    public void playPierceShot() { play(clipPierceShot); }

    public void playPowerAura() { play(clipPowerAura); }

    public void playPowerShot() { play(clipPowerShot); }

    public void playPrestige() { play(clipPrestige); }

    public void playRainOfFire() { play(clipRainOfFire); }

    public void playReward() { play(clipReward); }

    public void playSeeingStars() { play(clipSeeingStars); }

    public void playSpawn() { play(clipSpawn); }

    public void playSwordDraw() { play(clipSwordDraw); }
}
