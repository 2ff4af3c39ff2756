/*
 * Runs the difficulty menu. A change button stores the chosen difficulty and opens a localized
 * confirm panel. Confirm applies that difficulty to the world data and restarts the game, and
 * Close returns to the combat view with input turned back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Difficulty : MonoBehaviour
{
    public Text confirmText;

    public GameObject btnGO_normal;
    public GameObject btnGO_hard;

    public GameObject confirmPanel;

    /// <summary>
    /// Set by the change buttons and read by OnBTNCallback_Confirm, so Confirm applies whichever
    /// button was pressed last.
    /// </summary>
    EnumDefine.ENUM_Difficuty confirmDifficulty;

    /// <summary>
    /// Hides the button for the difficulty already in use, so only a switch to the other one is
    /// offered.
    /// </summary>
    public void Init_UI_Difficulty()
    {
        btnGO_normal.gameObject.SetActive(RuntimeDataManager.worldData.curDifficuty != EnumDefine.ENUM_Difficuty.E_Normal);
        btnGO_hard.gameObject.SetActive(RuntimeDataManager.worldData.curDifficuty != EnumDefine.ENUM_Difficuty.E_Hard);
        confirmPanel.gameObject.SetActive(false);
    }

    public void OnBTNCallback_ChangeToNormal()
    {
        confirmDifficulty = EnumDefine.ENUM_Difficuty.E_Normal;
        ShowConfirmPanel(confirmDifficulty);
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
    }

    public void OnBTNCallback_ChangeToHard()
    {
        confirmDifficulty = EnumDefine.ENUM_Difficuty.E_Hard;
        ShowConfirmPanel(confirmDifficulty);
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
    }

    public void OnBTNCallback_Confirm()
    {
        RuntimeDataManager.worldData.ChangeDifficultyType(confirmDifficulty);
        HideConfirmPanel();
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
        GameStarter.instance.RestartGame(true, false);
    }

    public void OnBTNCallback_CloseConfirm()
    {
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
        HideConfirmPanel();
    }

    public void OnBTNCallback_Close()
    {
        PlayerInput.EnableInput();
        UIManager.instance.ShowUI_CombatField();
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
    }

    /// <summary>
    /// Maps the difficulty to a language key and fills that key's text into the confirm template. A
    /// value with no matching case leaves the key empty.
    /// </summary>
    void ShowConfirmPanel(EnumDefine.ENUM_Difficuty value)
    {
        string modeText = string.Empty;
        switch (value)
        {
            case EnumDefine.ENUM_Difficuty.E_Normal:
                modeText = "uiText_difficulty_normal";
                break;
            case EnumDefine.ENUM_Difficuty.E_Hard:
                modeText = "uiText_difficulty_hard";
                break;
            case EnumDefine.ENUM_Difficuty.E_Onelife:
                modeText = "uiText_difficulty_onelife";
                break;

        }
        confirmText.text = string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_difficulty_confirm"), StaticDataManager.languageLib.GetLanaguage(modeText));
        confirmPanel.gameObject.SetActive(true);
    }

    void HideConfirmPanel()
    {
        confirmPanel.gameObject.SetActive(false);
    }
}
