/*
 * Destroys the parent popup object when EndEffect is called.
 */
using UnityEngine;

public class _Text : MonoBehaviour {
    void EndEffect() {
        Destroy(transform.parent.gameObject);
    }
}
