/*
 * Shared base for NPCs. It scales the name text to fit and tints the name pad while the player is
 * in range. It may also speak a random line, and it offers a red dot hint that subclasses refresh
 * through RecheckRedDot.
 */
using UnityEngine;

public class ActiveObject_NPC : ActiveObject_Base
{
    public SpriteRenderer namePad;
    public GameObject redDotHint;
    public string[] talkingTextList;

    /// <summary>
    /// 激活类主要用到InitObject方法
    /// 使用PunRPC,方便当其他角色加入到房间里时，调用该方法初始化该物体属性
    /// </summary>
    public override void InitObject()
    {
        base.InitObject();


        // The name shrinks when it exceeds a per-language character budget: 9 by default, 5 for
        // Korean and Japanese, and 4 for Chinese. A 6-character Chinese name gets 4 / 6 * 0.15 =
        // 0.1, while names within budget keep 0.15.
        TextMesh panName = GetComponentInChildren<TextMesh>();

        int maxLength = 9;
        if (Config.USERLANGUAGE == EnumDefine.ENUM_Lanaguage.E_KR || Config.USERLANGUAGE == EnumDefine.ENUM_Lanaguage.E_JPN)
        {
            maxLength = 5;
        }
        else if(Config.USERLANGUAGE == EnumDefine.ENUM_Lanaguage.E_ZHCN || Config.USERLANGUAGE == EnumDefine.ENUM_Lanaguage.E_ZHTW)
        {
            maxLength = 4;
        }

        panName.characterSize = panName.text.Length <= maxLength? 0.15f : maxLength * 1.0f / panName.text.Length * 0.15f;
    }


    //========================以下，针对名字========================
    public override void OnPlayerEnterRange()
    {
        base.OnPlayerEnterRange();

   
        // This is the highlight colour while the player is in range; the exit handler restores
        // white at the same alpha.
        namePad.color = new Color(230 / 255f, 0, 1, 200 / 255f);

        // NPCs with no lines stay silent.
        if (talkingTextList.Length > 0)
        {
            DoTalk();
        }
    }

    public override void OnPlayerExitRange()
    {
        base.OnPlayerExitRange();

     
        namePad.color = new Color(1, 1, 1, 200 / 255f);
    }



    public void DoTalk()
    {
        // Random.Range with ints excludes the upper bound, so idx is always a valid index. The
        // entry is a language key, not the text that is shown.
        int idx = Random.Range(0, talkingTextList.Length);

        string showStr = StaticDataManager.languageLib.GetLanaguage(talkingTextList[idx]);
        UIManager.instance.combatfieldPanel.bubbleConversationManager.AddBubbleForRole(this, showStr, 500, 2f);
    }



    //红点
    public virtual void RecheckRedDot()
    {
    }

    public void ShowRedDot(bool value)
    {
        // A missing red dot object is ignored.
        if (redDotHint != null)
        {
            redDotHint.gameObject.SetActive(value);
        }
    }

}
