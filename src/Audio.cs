/*
 * Plays the game's sound effects through one shared AudioSource, which other components reach
 * through the lazily found Instance(). Most On* calls go through PlaySound, which does nothing
 * while Main reports mute and replaces the source's current clip. OnTouch instead layers a
 * one-shot at a random low volume.
 */
using UnityEngine;

public class Audio : MonoBehaviour
{
    private static Audio singleton;
    public AudioSource Source;
    public AudioClip Click;
    public AudioClip SwitchItem;
    public AudioClip ReleaseItem;
    public AudioClip[] Victory;
    public AudioClip Touch;
    public AudioClip MainMenu;
    public AudioClip AchievementNotification;
    public AudioClip Typing;
    public AudioClip[] Unlocks;
    public AudioClip Email;

    private static int lastVictoryIndex = -1;
    public static Audio Instance()
    {
        if (!singleton) { singleton = FindObjectOfType(typeof(Audio)) as Audio; }
        return singleton;
    }

    public float GetTime()
    {
        return Source.time;
    }

    void PlaySound(AudioClip clip)
    {
        if (Main.Instance().IsMuteVolume()) { return; }

        // A still-playing Email clip is never cut off by another sound sent through PlaySound.
        if (Source.isPlaying && Source.clip == Email) { return; }

        Source.clip = clip;
        Source.Play();
    }

    void PlaySoundOnce(AudioClip clip)
    {
        if (Main.Instance().IsMuteVolume()) { return; }
        Source.clip = clip;
        Source.PlayOneShot(clip);
    }

    public void OnClickButton() { PlaySound(Click); }
    public void OnSwitchItem() { PlaySound(SwitchItem); }
    public void OnReleaseItem() { PlaySound(ReleaseItem); }
    public void OnVictory()
    {
        // Random.Range(0, 256) gives 0 to 255, and masking with 3 keeps the low two bits, giving 0
        // to 3, so Victory needs at least four clips. One redraw on a repeat makes back-to-back
        // repeats rarer but still possible.
        int i = Random.Range(0, 0x100) & 0x3;
        if (i == lastVictoryIndex) { i = Random.Range(0, 0x100) & 0x3; }

        PlaySound(Victory[i]);
        lastVictoryIndex = i;
    }
    public void OnTouch()
    {
        if (Main.Instance().IsMuteVolume()) { return; }

        Source.PlayOneShot(Touch, Random.value * 0.25f);
    }
    public void OnTyping() { PlaySound(Typing); }
    public void OnMainMenu() { PlaySound(MainMenu); }
    public void OnAchievementNotification()
    {
        if (Source.isPlaying)
        {
            // An achievement notification is dropped while a victory clip is still playing.
            foreach (var v in Victory) { if (Source.clip == v) { return; } }
        }

        PlaySound(AchievementNotification);
    }
    public void OnUnlocks()
    {
        // Same 0 to 3 draw as OnVictory, so Unlocks also needs at least four clips.
        int i = Random.Range(0, 0x100) & 0x3;
        PlaySound(Unlocks[i]);
    }
    public void OnEmail()
    {
        if (Main.Instance().IsMuteVolume()) { return; }

        PlaySound(Email);
    }
}
