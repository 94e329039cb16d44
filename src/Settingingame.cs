/*
 * In-game settings panel opened from the pause menu. OnOpen finds its controls once, hides the
 * pause menu and activates the panel, which triggers OnEnable to load the stored Library values
 * into the sliders and toggles. ApplySettings writes the controls back to Library and pushes them
 * to the audio, config and sound-effect components before closing. OnCancel closes without saving,
 * so unsaved changes are dropped and reloaded from Library on the next open.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settingingame: MonoBehaviour {

    SoundManager soundManager;
    Pause pause;
    Slider sliderMS;
    Slider sliderSFx;    
    Toggle ShowLevel;
    Toggle ShowDamage;

    Config config;

    void OnEnable()
    {
        UpdateSettings();
    }
    public void OnOpen()
    {
        // The lookups run only on the first open, and UpdateSettings depends on them, so the panel
        // has to be activated through OnOpen.
        if (!sliderMS)
        {
            sliderMS = transform.FindChild("SliderMS").GetComponent<Slider>();
            sliderSFx = transform.FindChild("SliderSFX").GetComponent<Slider>();            
            ShowLevel = transform.FindChild("ShowLevel").GetComponent<Toggle>();
            ShowDamage = transform.FindChild("ShowDamage").GetComponent<Toggle>();
            soundManager = GameObject.Find("Sound Manager").GetComponent<SoundManager>();
            config = GameObject.FindWithTag("Player").GetComponent<Config>();
            pause = transform.parent.gameObject.GetComponent<Pause>();
        }

        transform.parent.FindChild("Pause Menu").gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
    void UpdateSettings()
    {
        sliderMS.value = Library.Music;
        sliderSFx.value = Library.SoundFx;
        ShowLevel.isOn = Library.ShowLevel;
        ShowDamage.isOn = Library.ShowDamages;        
    }
    public void ApplySettings()
    {
        Library.Music = sliderMS.value;
        Library.SoundFx = sliderSFx.value;
        Library.ShowLevel = ShowLevel.isOn;
        Library.ShowDamages = ShowDamage.isOn;
        Library.SoundFxVolume = Library.SoundFx;
        MainAudio.Instance.SetMusicVolume();
        MainAudio.Instance.SetSoundFxVolume();
        config.ChangedShowLevel();
        soundManager.SetVolumeSoundFx();
        OnCancel();
    }
    public void OnCancel()
    {
        MainAudio.Instance.SoundClick();
        // OnPause toggles the pause state, so this call resumes the game that the pause menu had
        // paused.
        pause.OnPause();
        gameObject.SetActive(false);
    }
}
