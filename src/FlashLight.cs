/*
 * Flashes a full-screen image. OnFlashLight shows it and steps its alpha down in five quick steps
 * about 0.01 s apart, keeping its color, then hides it again with alpha reset to 255.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FlashLight : MonoBehaviour {
    Image image;

    void Start () {
        image = transform.FindChild("Image").GetComponent<Image>();
    }

    public void OnFlashLight () {
        image.gameObject.SetActive (true);
        StartCoroutine (_StartNight ());
    }

    IEnumerator _StartNight () {
        //reset lại màu ban đầu
        byte r = ConvertColorToByte(image.color.r);
        byte g = ConvertColorToByte(image.color.g);
        byte b = ConvertColorToByte(image.color.b);
        image.color = new Color32 (r, g, b, 0);

        // 255 / 5 is 51, so step i sets alpha to 255 - 51i: 204, 153, 102, 51, 0.
        int percent = 255/ 5;
        for (int i = 1; i <= 5; i++) {
            yield return new WaitForSeconds (0.01f);
            image.color = new Color32 (r, g, b, (byte)(255 - i * percent));
        }

        image.color =  new Color32 (r, g, b, 255);
        image.gameObject.SetActive (false);
    }

    byte ConvertColorToByte (float fColor) {
        // Maps a 0 to 1 channel value to 0 to 255 by truncation, so 0.5 gives 127.
        return (byte) (fColor * 255);
    }
}
