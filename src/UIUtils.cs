/*
 * Holds the sprite tables and static helpers for UI code. On Awake it indexes loot and skill icons
 * by sprite name, hands its key to DataUtils, and settles the user language from a saved file or
 * from the system language. The static lookups read through the single instance, so they work only
 * after Awake has run. The other helpers rescale pointer positions into a space 1080 units high,
 * size icons and text, and fetch or return pooled loot icons.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;
using System.IO;
using System.Security.Cryptography;

public class UIUtils : MonoBehaviour
{
    public static UIUtils instance;

    public Sprite lootIconNull;

    public Sprite[] lootBGIconList;

    public Sprite[] lootIconList;

    public Sprite[] skillIconList;

    public Sprite[] talentIconList;

    public int key;

    /// <summary>
    /// Built in Awake from the serialized arrays. Keys are sprite names, so two sprites with the
    /// same name make Dictionary.Add throw.
    /// </summary>
    Dictionary<string, Sprite> lootIconDic = new Dictionary<string, Sprite>();
    Dictionary<string, Sprite> skillIconDic = new Dictionary<string, Sprite>();

    void Awake()
    {
        instance = this;

        for (int i = 0; i < lootIconList.Length; i++)
        {
            lootIconDic.Add(lootIconList[i].name, lootIconList[i]);
        }

        for (int i = 0; i < skillIconList.Length; i++)
        {
            skillIconDic.Add(skillIconList[i].name, skillIconList[i]);
        }

        // Handed over before any DataUtils read or save below.
        DataUtils.encryptKey = key;


        StaticDataManager.InitLanguage();
        Debug.Log("Sys Language : " + Application.systemLanguage);
        // The file stores the enum name as text, and Enum.Parse throws if that text names no
        // ENUM_Lanaguage value.
        if (File.Exists(Config.PersistentPath + "/language.bytes"))
        {
            byte[] data = File.ReadAllBytes(Config.PersistentPath + "/language.bytes");
            string value = DataUtils.GetString(data);
            Config.USERLANGUAGE = (EnumDefine.ENUM_Lanaguage)System.Enum.Parse(typeof(EnumDefine.ENUM_Lanaguage), value);
        }
        else
        {
            SystemLanguage systemLanguage = Application.systemLanguage;
            if (systemLanguage == SystemLanguage.ChineseSimplified || systemLanguage == SystemLanguage.Chinese)
            {
                Config.USERLANGUAGE = EnumDefine.ENUM_Lanaguage.E_ZHCN;
            }
            else if (systemLanguage == SystemLanguage.ChineseTraditional)
            {
                Config.USERLANGUAGE = EnumDefine.ENUM_Lanaguage.E_ZHTW;
            }
            else if (systemLanguage == SystemLanguage.Japanese)
            {
                Config.USERLANGUAGE = EnumDefine.ENUM_Lanaguage.E_JPN;
            }
            else if (systemLanguage == SystemLanguage.Korean)
            {
                Config.USERLANGUAGE = EnumDefine.ENUM_Lanaguage.E_KR;
            }
            else
            {
                Config.USERLANGUAGE = EnumDefine.ENUM_Lanaguage.E_EN;
            }

            // Saved only when the language is first chosen, so later launches take the file branch
            // and keep this language, or whatever UI_Language wrote there.
            DataUtils.SaveStringToPath(Config.USERLANGUAGE.ToString(), Config.PersistentPath + "/language.bytes");
        }
    }

    public static UI_LootItemIcon GetLootItem()
    {
        Transform trans = ObjectPool.instance.GetObjectByResPath("UI/ItemIcon", false);
        if (trans != null)
        {
            return trans.GetComponent<UI_LootItemIcon>();
        }
        return null;
    }

    public static void RecycleLootItem(Transform itemTrans)
    {
        ObjectPool.instance.RecycleObject(itemTrans);
    }

    public static Vector2 DeviceScreenPosToScreenPos(Vector2 pos)
    {
        // Canvas width in units when the height is 1080: a 1280x720 screen gives 1080/720*1280 =
        // 1920, so each axis then scales by 1.5.
        float localRatio = 1080.0f / Screen.height * Screen.width;

        float x = pos.x * localRatio / Screen.width;

        float y = pos.y * 1080.0f / Screen.height;
        return new Vector2(x, y);
    }

    /// <summary>
    /// Measures from the screen centre: on 1280x720, input (640, 360) becomes (0, 0) and input
    /// (1280, 720) becomes (960, 540).
    /// </summary>
    public static Vector2 InputPosToScreenPos(Vector2 inputPos)
    {
        float localRatio = 1080.0f / Screen.height * Screen.width;
        float x = (inputPos.x - Screen.width / 2.0f) * localRatio / Screen.width;
        float y = (inputPos.y - Screen.height / 2.0f) * 1080.0f / Screen.height;
        return new Vector2(x, y);
    }

    public static Vector2 InputPosToScreenPosLeftBottom(Vector2 inputPos)
    {
        float localRatio = 1080.0f / Screen.height * Screen.width;
        float x = inputPos.x * localRatio / Screen.width;
        float y = inputPos.y * 1080.0f / Screen.height;
        return new Vector2(x, y);
    }

    /// <summary>
    /// Measures x from the right edge, so x is 0 at the right and -localRatio at the left; y still
    /// starts at the bottom.
    /// </summary>
    public static Vector2 InputPosToScreenPosRightBottom(Vector2 inputPos)
    {
        float localRatio = 1080.0f / Screen.height * Screen.width;
        float x = inputPos.x * localRatio / Screen.width;
        x = x - localRatio;
        float y = inputPos.y * 1080.0f / Screen.height;
        return new Vector2(x, y);
    }

    /// <summary>
    /// SetNativeSize first makes the rect match the sprite's pixels, then the scale brings the
    /// longer side to sizepixel: a 160x80 sprite with sizepixel 80 gets scale 0.5.
    /// </summary>
    public static void SetImageLootIcon(Image img, StaticData_LootItem lootData, float sizepixel, float scale = 1f)
    {
        img.sprite = GetItemIconSprite(lootData.iconName);
        img.SetNativeSize();
        img.transform.localScale = Vector3.one * sizepixel / Mathf.Max(img.sprite.rect.width, img.sprite.rect.height);

    }

    /// <summary>
    /// Rarity indexes the background array, and values at or beyond its length fall back to entry
    /// 0.
    /// </summary>
    public static Sprite GetItemBGIconSprite(int itemRareLv)
    {
        if (itemRareLv < instance.lootBGIconList.Length)
        {
            return instance.lootBGIconList[itemRareLv];
        }
        return instance.lootBGIconList[0];
    }

    public static Sprite GetItemIconSprite(string iconName)
    {
        if (instance.lootIconDic.ContainsKey(iconName))
        {
            return instance.lootIconDic[iconName];
        }
        return instance.lootIconNull;
    }

    public static Sprite GetSkillIconSprite(string iconName)
    {

        if (instance.skillIconDic.ContainsKey(iconName))
        {

            return instance.skillIconDic[iconName];
        }
        return instance.lootIconNull;
    }

    /// <summary>
    /// Linear scan by sprite name where the first match wins; unknown names fall back to the same
    /// lootIconNull sprite as the other lookups.
    /// </summary>
    public static Sprite GetTalentIconSprite(string iconName)
    {

        for (int i = 0; i < instance.talentIconList.Length; i++)
        {
            if (instance.talentIconList[i].name == iconName)
            {
                return instance.talentIconList[i];
            }

        }
        return instance.lootIconNull;
    }

    /// <summary>
    /// Shrinks the font once, in proportion, when the preferred width passes 90% of the box width:
    /// size 40, box 200 and preferred width 300 give (int)(40*180/300) = 24.
    /// </summary>
    public static void FitText(UnityEngine.UI.Text t)
    {
        float fitsize = t.preferredWidth;
        if (fitsize > t.rectTransform.sizeDelta.x * 0.9f)
        {

            int targetFontSize = (int)(t.fontSize * t.rectTransform.sizeDelta.x * 0.9f / fitsize);
            t.fontSize = targetFontSize;
        }

    }

    /// <summary>
    /// Sets the given size before measuring, so it can also enlarge text, and each smaller size
    /// adds one nested call.
    /// </summary>
    public static void FitText2(UnityEngine.UI.Text t, int fontSize)
    {

        t.fontSize = fontSize;
        if (fontSize > 1 && t.preferredHeight > t.rectTransform.sizeDelta.y)
        {
            // Steps down one size per call until the text fits the box height, and stops at size 1
            // for text that never fits.
            FitText2(t, fontSize - 1);
        }
    }


}
