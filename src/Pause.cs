/*
 * Toggles the game's pause state when Escape is pressed through ControlFreak2 input, except while
 * the level-clear, lose or settings screen is showing. Each OnPause call flips IsPause, freezes or
 * restores Time.timeScale, and swaps the touch-control object for the pause menu.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

    LevelClear lc;
    GameObject ControlFreak;
    GameObject PauseMenu;
    GameObject LoseMenu;
    GameObject settings;

    bool IsPause;

	// Use this for initialization
	void Start () {
        ControlFreak = GameObject.Find("Control Freak");
        PauseMenu = transform.FindChild("Pause Menu").gameObject;
        lc = transform.FindChild("Level Clear").GetComponent<LevelClear>();
        LoseMenu = transform.FindChild("Lose Menu").gameObject;
        settings = transform.FindChild("Settings").gameObject;
    }
	
	// Update is called once per frame
	void Update () {
	    if(ControlFreak2.CF2Input.GetKeyDown(KeyCode.Escape))
        {
            if (lc.OnShow || LoseMenu.activeSelf || settings.activeSelf)
                return;
            OnPause();
        }
	}
    public void OnPause()
    {
        IsPause = !IsPause;
        if (IsPause)
            Time.timeScale = 0;
        else
            Time.timeScale = 1;
        ControlFreak.SetActive(!IsPause);
        PauseMenu.SetActive(IsPause);
    }
}
