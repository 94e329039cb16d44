using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's buttons. They stay unusable while a page, the _Gb panel or a message box is up.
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

    void SetActiveButtons(bool set) {
        foreach (Button bt in GetComponentsInChildren<Button>(true))
            bt.interactable = set;
    }
}
