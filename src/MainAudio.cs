using UnityEngine;

/// <summary>
/// The music (first AudioSource) and the click (second), at the volumes in Library.
/// </summary>
public class MainAudio : MonoBehaviour {
    public static MainAudio Instance;
    AudioSource music;
    AudioSource soundFx;

    void Awake() {
        Instance = this;
        AudioSource[] sources = GetComponents<AudioSource>();
        music = sources[0];
        soundFx = sources[1];
        SetMusicVolume();
        SetSoundFxVolume();
    }

    public void SoundClick() {
        soundFx.Play();
    }

    public void SetMusicVolume() {
        music.volume = Library.Music;
    }

    public void SetSoundFxVolume() {
        soundFx.volume = Library.SoundFx;
    }
}
