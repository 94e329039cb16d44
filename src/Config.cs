/*
 * At Start, sets the player's Level child text from Library.LevelCharacter for the current
 * fighter. It then shows or hides that child by Library.ShowLevel, again on each ChangedShowLevel
 * call.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's level label, shown by Library.ShowLevel.
/// </summary>
public class Config : MonoBehaviour {
    GameObject level;

    void Start() {
        level = transform.FindChild("Level").gameObject;
        level.transform.FindChild("Text").GetComponent<Text>().text = "Level" + Library.LevelCharacter(Library.CurrentCharcter, -1);
        ChangedShowLevel();
    }

    public void ChangedShowLevel() {
        level.SetActive(Library.ShowLevel);
    }
}
