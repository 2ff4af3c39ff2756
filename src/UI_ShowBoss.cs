/*
 * Plays a boss introduction: shows the boss portrait and localized name, disables input and sets
 * Time.timeScale to 0. OnAniEnd then clears the portrait, returns to the combat field and restores
 * input and normal time.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ShowBoss : MonoBehaviour {
    public Animator ani;
    public Image bossPortrait;
    public Text bossName;

    public void UpdateShowBoss(StaticData_RoleItem roleData)
    {
        PlayerInput.DisableInput();

        // bossPortraitPath holds four fields in order: sprite resource path, scale, local
        // position, and the language key for the name.
        string[] bossData = DataUtils.SplitStringToStringList(roleData.bossPortraitPath);

        bossPortrait.sprite = Resources.Load(bossData[0], typeof(Sprite)) as Sprite;
        bossPortrait.SetNativeSize();
        float scale = Fun.GetFloat(bossData[1]);
        bossPortrait.transform.localScale = Vector3.one * scale;
        Vector2 pos = Fun.GetVector2(bossData[2]);
        bossPortrait.transform.localPosition = pos;

        bossName.text = StaticDataManager.languageLib.GetLanaguage(bossData[3]);
        UIUtils.FitText2(bossName, 48);

        ani.Play("UI_ShowBoss_Start", 0, 0);
        Time.timeScale = 0;
    }

    public void OnPlayAudio(string resPath)
    {
        SoundCue.PlayPrefabAndDestroy(resPath);
    }

    public void OnAniEnd()
    {
        bossPortrait.sprite = null;

        UIManager.instance.ShowUI_CombatField();
        PlayerInput.EnableInput();
        Time.timeScale = 1;
    }
}
