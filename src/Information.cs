using UnityEngine;

/// <summary>
/// The level's state: the level is clear once no enemy is left alive, and Level Clear then shows.
/// </summary>
public class Information : MonoBehaviour {
    [HideInInspector]
    public bool isLevelClear;
    GameObject levelClear;

    void Start() {
        levelClear = transform.FindChild("Level Clear").gameObject;
    }

    void Update() {
        if (isLevelClear)
            return;
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) {
            EnemyHealth eh = enemy.GetComponent<EnemyHealth>();
            if (eh != null && !eh.IsDead)
                return;
        }
        isLevelClear = true;
        levelClear.SetActive(true);
    }

    public void PlusCoins(int value) {
        Library.Coins += value;
    }
}
