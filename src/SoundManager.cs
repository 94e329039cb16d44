using UnityEngine;

/// <summary>
/// The level's sound effects: clips by index, played on one of its AudioSources (channels).
/// </summary>
public class SoundManager : MonoBehaviour {
    public AudioClip[] clips;
    AudioSource[] channels;

    void Awake() {
        channels = GetComponents<AudioSource>();
        SetVolumeSoundFx();
    }

    /// <summary>
    /// A looping sound plays until StopSound; with Restart false a channel already playing it
    /// goes on.
    /// </summary>
    public void PlaySound(int Index, int Channel, bool Loop = false, bool Restart = true) {
        AudioSource source = channels[Channel];
        if (!Restart && source.isPlaying && source.clip == clips[Index])
            return;
        source.clip = clips[Index];
        source.loop = Loop;
        source.Play();
    }

    public void StopSound(int Channel) {
        channels[Channel].Stop();
    }

    public void SetVolumeSoundFx() {
        foreach (AudioSource source in channels)
            source.volume = Library.SoundFx;
    }
}
