using UnityEngine;

/// <summary>
/// The Level Clear panel; its Gift asks for the rewarded ad that pays 800 to 999 coins.
/// </summary>
public class LevelClear : MonoBehaviour {
    public bool OnShow {
        get { return gameObject.activeSelf; }
    }

    public void OnGift() {
        MainAudio.Instance.SoundClick();
        GameObject.Find("Ads").GetComponent<Ads>().ShowRewardedAd();
    }
}
