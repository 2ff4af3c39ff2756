/*
 * Displays a short chain of localized tutorial messages in one text frame, advancing on click.
 * Each public Tutorial entry point clears the pending queue, shows its first key at once and
 * queues any later keys in order. The click handler pops the queue front until it is empty, then
 * switches to the combat field UI and re-enables player input. For one second after each message,
 * clicks are ignored and the continue indicator stays hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using EnumDefine;

public class UI_Tutorial_TextFrame : MonoBehaviour
{

    public Text textFrameText;
    public GameObject continueGO;

    private float lastShowTime = 0f;
    /// <summary>
    /// Localization keys still to show, consumed from index 0; after UpdateUI_TextFrame_Tutorial01
    /// it holds two keys, so three clicks past the first message return to combat.
    /// </summary>
    private List<string> tutorialTextLit = new List<string>();

    public void UpdateUI_TextFrame_Tutorial01()
    {
        tutorialTextLit.Clear();
        UpdateUI_TextFrame("uiText_Tutorial_TextFrame_01_01");
        tutorialTextLit.Add("uiText_Tutorial_TextFrame_01_02");
        tutorialTextLit.Add("uiText_Tutorial_TextFrame_01_03");
    }

    public void UpdateUI_TextFrame_Tutorial02()
    {
        tutorialTextLit.Clear();
		UpdateUI_TextFrame("uiText_Tutorial_TextFrame_02_01");
		tutorialTextLit.Add("uiText_Tutorial_TextFrame_02_02");
    }

	public void UpdateUI_TextFrame_Tutorial03()
	{
		tutorialTextLit.Clear();
		UpdateUI_TextFrame("uiText_Tutorial_TextFrame_03_01");
		tutorialTextLit.Add("uiText_Tutorial_TextFrame_03_02");
	}
	
	public void UpdateUI_TextFrame_Tutorial04()
	{
		tutorialTextLit.Clear();
		UpdateUI_TextFrame("uiText_Tutorial_TextFrame_04_01");
	}
	
	public void UpdateUI_TextFrame_Tutorial05()
	{
		tutorialTextLit.Clear();
		UpdateUI_TextFrame("uiText_Tutorial_TextFrame_05_01");
	}
	
	public void UpdateUI_TextFrame_Tutorial06()
	{
		tutorialTextLit.Clear();
		UpdateUI_TextFrame("uiText_Tutorial_TextFrame_06_01");
	}

    private void UpdateUI_TextFrame(string text)
    {
        // Stamps the time that BTNCallback_OnClick compares against, so any click within one
        // second of this call does nothing.
        lastShowTime = Time.time;
        textFrameText.text = StaticDataManager.languageLib.GetLanaguage(text);
        UIUtils.FitText2(textFrameText, 64);
        //普通情况下，1秒之后显示可点击区域
        continueGO.gameObject.SetActive(false);
        StartCoroutine(DoDelayShowContinue());
    }

    private IEnumerator DoDelayShowContinue()
    {
        yield return new WaitForSeconds(1f);
        continueGO.gameObject.SetActive(true);
    }


    public void BTNCallback_OnClick()
    {
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
        if (Time.time > lastShowTime + 1f)
        {
            if (tutorialTextLit.Count > 0)
            {
                UpdateUI_TextFrame(tutorialTextLit[0]);
                tutorialTextLit.RemoveAt(0);
            }
            else
            {
                UIManager.instance.ShowUI_CombatField();
                PlayerInput.EnableInput();
            }
        }
    }
	
}
