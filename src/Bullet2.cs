/*
 * Grows an enemy beam along its local x axis and deals damage when a child collider reports the
 * player. Every TimeRate seconds, Update clones the Body segment XDistance further out and moves
 * the End piece by the same step, until the object is destroyed after TimeDestroy. TakeDamage,
 * called by _Bullet2, reads one attack from EnemyDamage by index.
 */
using UnityEngine;

public class Bullet2 : MonoBehaviour {
    private HealthManager hm;
    [HideInInspector]
    public EnemyDamage ed;
    private GameObject body, End;
    public float XDistance, TimeRate, TimeDestroy;
    private float NextTime;
    /// <summary>
    /// TotalX is the local x of the newest segment. With StartX 0 and XDistance 0.5, segments
    /// appear at 0.5, 1, 1.5 and so on.
    /// </summary>
    private float StartX, TotalX;

	void Start () {
        Destroy(gameObject, TimeDestroy);
        hm = GameObject.FindWithTag("Player").GetComponent<HealthManager>();
        body = transform.FindChild("Body").gameObject;
        End = transform.FindChild("End").gameObject;
        StartX = body.transform.localPosition.x;
        TotalX = StartX;
    }

    public void TakeDamage() {
        int index = ed.GetIndex();
        //effect
        Instantiate(Effects.Instance.GetEffectByName(ed._Effects[index]), 
            new Vector2(hm.transform.position.x, transform.position.y), Quaternion.identity);
        
        // The knockback sign follows the parent's x scale, so a mirrored enemy pushes the player
        // the other way.
        if (hm != null) hm.TakeDamage(ed.Damages[index], //lấy damage ngẫu nhiên
                                        ed.Knocks[index] * transform.parent.localScale.x,
                                        ed.CurrentAttack);
    }

    void Update () {
        if (NextTime < TimeRate)
            NextTime += Time.deltaTime;
        else {
            NextTime = 0;
            TotalX += XDistance;
            GameObject Instance = Instantiate(body, body.transform.position, Quaternion.identity) as GameObject;
            Instance.transform.SetParent(transform);
            Instance.transform.localScale = Vector3.one;
            Instance.transform.localPosition = new Vector2(TotalX, body.transform.localPosition.y);
            End.transform.localPosition = new Vector2(End.transform.localPosition.x + XDistance, End.transform.localPosition.y);
        }
    }
}
