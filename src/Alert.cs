using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's short message, shown on its Text and hidden after its time.
/// </summary>
public class Alert : MonoBehaviour {
    Text text;

    void Awake() {
        Library.alert = this;
        text = GetComponent<Text>();
        text.enabled = false;
    }

    public void Show(string message, float seconds) {
        text.text = message;
        text.enabled = true;
        StopAllCoroutines();
        StartCoroutine(Hide(seconds));
    }

    IEnumerator Hide(float seconds) {
        yield return new WaitForSeconds(seconds);
        text.enabled = false;
    }
}
