/*
 * Runs a special explosion. On start it plays its sound, starts a camera shake and flashes the
 * screen three times 0.1 s apart, then eases the shake out and destroys itself. While it exists,
 * each enemy entering its trigger other than Target takes the player's damage at IndexDamage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UntilEffect : MonoBehaviour {
    FlashLight flashLight;
    MainCamera mc;
    DamageManager dm;
    [HideInInspector]
    public GameObject Target;

    public int IndexSound;
    public int IndexDamage;

	void Start () {
        flashLight = GameObject.FindWithTag("FlashLight").GetComponent<FlashLight>();
        GameObject.Find("Sound Manager").GetComponent<SoundManager>().PlaySound(IndexSound, 2);
        dm = GameObject.FindWithTag("Player").GetComponent<DamageManager>();
        mc = Camera.main.GetComponent<MainCamera>();
        // MainCamera starts no stop timer for a duration of 99, so this shake lasts until
        // EndShakeAnimation runs in PlayFlash.
        mc.ShakeCamera(0.2f, 99, true);
        StartCoroutine(PlayFlash());
	}

    void OnTriggerEnter2D (Collider2D other) {
        var enemy = other.GetComponent<EnemyHealth>();
        if (enemy && other.gameObject != Target) //trùng target thôi khỏi trừ hp lần 2
            enemy.TakeDamage(dm.MinusHealths[IndexDamage], 5f, 100);
    }

    IEnumerator PlayFlash () {
        for (int i = 0; i < 3; i++) {
            flashLight.OnFlashLight();
            yield return new WaitForSeconds(0.1f);
        }
        mc.EndShakeAnimation();
        Destroy(gameObject);  
    }
}
