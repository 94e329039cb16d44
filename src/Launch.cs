using UnityEngine;

/// <summary>
/// The launch reward: a finished rewarded ad pays Reward coins.
/// </summary>
public class Launch : MonoBehaviour {
    public int Reward = 500;
    Ads ads;

    void Start() {
        ads = GameObject.Find("Ads").GetComponent<Ads>();
    }

    public void OnLaunch() {
        MainAudio.Instance.SoundClick();
        ads.launch = this;
        // A refused request leaves no pending launch reward for a later ad.
        if (!ads.ShowRewardedAd())
            ads.launch = null;
    }

    public void OnReward() {
        Library.Coins += Reward;
        Msgbox.Instance.Show("You've just received " + Reward + " coins.",
                            MsgboxButtons.OK, MsgboxStatus.Information);
    }
}
