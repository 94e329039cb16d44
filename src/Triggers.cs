/*
 * Invokes CallBack when a collider with the tag set through SetEventTrigger enters, and nothing
 * fires until a tag is set. SetActiveBoxs turns one of this object's BoxCollider2Ds on or off by
 * index, or all of them for -1.
 */
using UnityEngine;

public class Triggers : MonoBehaviour {
    string tagname;
    public System.Action CallBack;
    BoxCollider2D[] boxs;

    // Use this for initialization
    void Start () {
        boxs = GetComponents<BoxCollider2D>();
    }

    public void SetEventTrigger (string TagName) {
        tagname = TagName;
    }

    public void SetActiveBoxs (int Index, bool SetActive) {
        if (Index == -1) {
            foreach(var box in boxs)
                box.enabled = SetActive;
        }
        else
            boxs[Index].enabled = SetActive;
    }

    void OnTriggerEnter2D (Collider2D collision) {
        if (tagname == null) return;
        if (collision.CompareTag(tagname)) {
            if (CallBack != null) CallBack();
        } 
    }
}
