/*
 * Passes a player attack on to DamageManager.Damages, with true only for argument 1, and first
 * triggers the screen flash when UsedFlash is set.
 */
using UnityEngine;

public class Skill : MonoBehaviour {
    private DamageManager dm;
    private FlashLight fl;

    public bool UsedFlash;

    private void Start() {
        dm = GameObject.FindWithTag("Player").GetComponent<DamageManager>();
        fl = GameObject.FindWithTag("FlashLight").GetComponent<FlashLight>();
    }

    void TakeDamage(int SetParentFX) {
        bool IsParent = false;
        if(UsedFlash)
            fl.OnFlashLight();
        if (SetParentFX == 1)
            IsParent = true;
        dm.Damages(IsParent);
    }
}
