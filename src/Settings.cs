/*
 * Main-menu settings page whose sliders and toggles write their Library values as soon as they
 * change, with music and effect volume applied through MainAudio right away. Start loads the
 * stored values into the controls once. OnOpen re-enables the animator and plays Open, and OnClose
 * plays Close. ClosePage and SetbtonOpen flip a flag on every call. ClosePage acts only on every
 * second call, when it disables the animator and reopens the Buttons page, while SetbtonOpen
 * switches the buttons between enabled and disabled, starting with enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {

	Animator anim;
    Buttons buttons;
    Slider sliderMS;
    Slider sliderSFX;
    Toggle ShowLevel;
    Toggle ShowDamage;
    bool IsOpen;
    bool IsCompleteOpen;

    void Start () {
        anim = GetComponent<Animator>();
        buttons = transform.parent.FindChild("Buttons").GetComponent<Buttons>();
        sliderMS = transform.FindChild("SliderMS").GetComponent<Slider>();
        sliderSFX = transform.FindChild("SliderSFX").GetComponent<Slider>();
        ShowLevel = transform.FindChild("ShowLevel").GetComponent<Toggle>();
        ShowDamage = transform.FindChild("ShowDamage").GetComponent<Toggle>();

        UpdateSettings();
    }
    void ClosePage()
    {
        IsOpen = !IsOpen;
        if (!IsOpen)
        {
            anim.enabled = false;
            buttons.OnOpen();
        }
    }
    void UpdateSettings()
    {
        sliderMS.value = Library.Music;
        sliderSFX.value = Library.SoundFx;
        ShowLevel.isOn = Library.ShowLevel;
        ShowDamage.isOn = Library.ShowDamages;
    }
    void SetbtonOpen()
    {
        IsCompleteOpen = !IsCompleteOpen;
        SetActiveButtons(IsCompleteOpen);
    }

    public void OnChangedMusic()
    {
        Library.Music = sliderMS.value;
        MainAudio.Instance.SetMusicVolume();
    }
    public void OnChangedSoundFx()
    {
        Library.SoundFx = sliderSFX.value;
        MainAudio.Instance.SetSoundFxVolume();
    }
    public void OnChangedShowLevel()
    {
        MainAudio.Instance.SoundClick();
        Library.ShowLevel = ShowLevel.isOn;
    }
    public void OnChangedShowDamage()
    {
        MainAudio.Instance.SoundClick();
        Library.ShowDamages = ShowDamage.isOn;
    }
    void SetActiveButtons(bool set)
    {
        // Only the page's direct children and their own children are searched, so buttons nested
        // deeper keep their state.
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            Button bt = child.GetComponent<Button>();

            if (bt)
                bt.interactable = set;
            int cc = child.childCount;
            if (cc != 0)
            {
                for (int j = 0; j < cc; ++j)
                {
                    Button bt2 = child.GetChild(j).GetComponent<Button>();
                    if (bt2)
                        bt2.interactable = set;
                }
            }
        }

    }
    public void OnClose()
    {
        MainAudio.Instance.SoundClick();
        anim.Play("Close", 0, 0);
    }
    public void OnOpen()
    {
        // ClosePage disables the animator, so it has to be re-enabled before Open can play.
        anim.enabled = true;
        anim.Play("Open", 0, 0);
    }

}
