/*
 * Moves text2 sideways: Text22 shifts it to x -29.4, and disabling the object puts it back at
 * -23.8.
 */
using UnityEngine;
using UnityEngine.UI;

public class _Gb : MonoBehaviour {

    public Text text2;

    void OnClose()
    {
        transform.parent.GetComponent<Buttons>().HandleOpenOrClose(false, true, false);
    }
    void OnDisable()
    {
        SetText2Position(-23.8f);
    }

    public void Text22()
    {
                SetText2Position(-29.4f);
    }

    /// <summary>
    /// Only the local x changes; y and z are kept.
    /// </summary>
    void SetText2Position(float PosX)
    {
        RectTransform rt = text2.GetComponent<RectTransform>();        
        rt.localPosition = new Vector3(PosX,rt.localPosition.y,rt.localPosition.z);
    }
}
