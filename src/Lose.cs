using UnityEngine;

/// <summary>
/// The Lose menu, shown when the player dies; a finished rewarded ad revives the player.
/// </summary>
public class Lose : MonoBehaviour {

    public void OnRevival() {
        MainAudio.Instance.SoundClick();
        Ads ads = GameObject.Find("Ads").GetComponent<Ads>();
        ads.lose = this;
        ads.ShowRewardedAd();
    }

    public void OnRevivalPlayer() {
        GameObject.FindWithTag("Player").GetComponent<HealthManager>().Revival();
        gameObject.SetActive(false);
    }
}
