/*
 * Spawns floating damage numbers under this object and copies the parent's scale every frame, so
 * the popups follow the parent's flip.
 */
using UnityEngine;
using UnityEngine.UI;

public class TakeHP : MonoBehaviour {
    Text text;
    Transform UI;
    public GameObject Effect;

    private void Update() {
        transform.localScale = transform.parent.localScale;
    }

    public void ShowEffect(int Value, int Percent) {
        // At most three popups exist at once, and further calls are dropped.
        if (transform.childCount >= 3) return; //chống spam
        string critical = string.Empty;
        if (Percent == 150 ) critical = "  Critical\n";
        // Percent above 100 keeps only a third of the excess, so 150 becomes 116 and the popup is
        // drawn at 1.16 times its size.
        if (Percent > 100) {
            int minus = Percent - 100;
            Percent = 100 + (minus / 3);
        }
        GameObject Instan = Instantiate(Effect, Vector3.zero, Effect.transform.rotation) as GameObject;
        Instan.transform.SetParent(transform);
        Instan.transform.localPosition = Vector3.zero;
        float p = Percent / 100f;
        Instan.transform.localScale = new Vector2(p, p);
        text = Instan.transform.FindChild("Text").GetComponent<Text>();
        // Two random digits follow the value: Range(0, 99) gives 0 to 98, formatted as 00 to 98.
        text.text = critical + "-" + Value.ToString() + string.Format("{0:00}", Random.Range(0,99));
    }
}
