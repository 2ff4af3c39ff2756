/*
 * Holds a small HP bar image and count text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MiniHPBar : MonoBehaviour {

    public Image hpBar = null;
    public Text hpBarCount = null;

    public void UpdateHpBar()
    {

    }
}
