/*
 * On enable, scales this object by the canvas width over 1920, capped at 1: a 1440-wide canvas
 * gives 0.75, and wider canvases leave the scale at 1.
 */
using UnityEngine;

public class UI_Aspect_Scaler : MonoBehaviour {
    public float minScale = 1.0f;
    void OnEnable()
    {
        if (UIManager.instance)
        {
            transform.localScale = Vector3.one * Mathf.Min(1.0f, UIManager.instance.transform.Find("Canvas").GetComponent<RectTransform>().sizeDelta.x / 1920.0f);
        }
    }
}
