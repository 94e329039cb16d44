using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's buttons. They stay unusable while a page or the _Gb panel is up.
/// </summary>
public class Buttons : MonoBehaviour {
    Ads ads;
    _Gb gb;

    void Start() {
        ads = GameObject.Find("Ads").GetComponent<Ads>();
        gb = transform.FindChild("_Gb").GetComponent<_Gb>();
    }

    public void OnOpen() {
        SetActiveButtons(true);
    }

    /// <summary>
    /// Shows or hides the _Gb panel, makes the buttons usable or not, and sets the panel's
    /// Text22 layout.
    /// </summary>
    public void HandleOpenOrClose(bool IsOpenGb, bool IsActiveButtons, bool IsText22) {
        gb.gameObject.SetActive(IsOpenGb);
        SetActiveButtons(IsActiveButtons);
        if (IsText22)
            gb.Text22();
    }

    public void OnGb() {
        MainAudio.Instance.SoundClick();
        HandleOpenOrClose(true, false, false);
    }

    public void OnStore() {
        OpenPage("Store");
    }

    public void OnSettings() {
        OpenPage("Settings");
    }

    void OpenPage(string page) {
        MainAudio.Instance.SoundClick();
        SetActiveButtons(false);
        transform.parent.FindChild(page).SendMessage("OnOpen");
    }

    /// <summary>
    /// The free coins: Ads shows the rewarded ad or says why not.
    /// </summary>
    public void OnFreeCoins() {
        MainAudio.Instance.SoundClick();
        ads.ShowRewardedAd();
    }

    /// <summary>
    /// Only the menu's own buttons; the _Gb panel's stay usable.
    /// </summary>
    void SetActiveButtons(bool set) {
        for (int i = 0; i < transform.childCount; ++i) {
            Button bt = transform.GetChild(i).GetComponent<Button>();
            if (bt)
                bt.interactable = set;
        }
    }
}
