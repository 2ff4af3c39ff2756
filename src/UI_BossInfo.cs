/*
 * Binds a boss health panel to one CombatRole through its HP, HP-count and death events, then
 * unbinds and hides itself when that role dies.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_BossInfo : MonoBehaviour {

    public Image protraitIcon;
    public Text nameStr;
    public Text hpText;
    public Image[] hpCountImage;
    public Image hpbar;
    public GameObject hpbarCountRoot;
    public Text hpbarCountText;

    private CombatRole ownerRole;

	public void InitBossInfo(CombatRole role)
    {
        // Unhooks the previous boss first so its events no longer drive this panel.
        if (ownerRole != null)
            Dispose();

        ownerRole = role;
        ownerRole.roleAttr.Event_OnHPChanged += UpdateHPBar;
        ownerRole.roleAttr.Event_OnHPCountChanged += UpdateHPCount;
        ownerRole.Event_OnDie += OnRoleDie;

        nameStr.text = ownerRole.roleName;
        UIUtils.FitText2(nameStr, 24);

        UpdateHPBar(ownerRole.roleAttr.curHP, ownerRole.roleAttr.curMaxHP);
        UpdateHPCount(ownerRole.roleAttr.curHPCount, ownerRole.roleAttr.maxHPCount);
    }

    public void Dispose()
    {
        if(ownerRole != null)
        {
            ownerRole.roleAttr.Event_OnHPChanged -= UpdateHPBar;
            ownerRole.roleAttr.Event_OnHPCountChanged -= UpdateHPCount;
            ownerRole.Event_OnDie -= OnRoleDie;
            ownerRole = null; 
        }

    }

    public void UpdateHPBar(float curHP, float maxHP)
    {
        // A curHP of 250 out of a maxHP of 1000 fills a quarter of the bar and reads "250/1000",
        // with fractions dropped by the int casts.
        hpbar.fillAmount = curHP / maxHP;
        hpText.text = string.Empty + (int)curHP+"/"+(int)maxHP;
        
    }

    public void UpdateHPCount(int curCount, int maxCount)
    {
        // The counter appears only while more than one bar is left; for example, 3 shows "X3".
        hpbarCountRoot.gameObject.SetActive(curCount > 1);
        hpbarCountText.text = "X"+curCount;
    }

    void OnRoleDie(CombatRole role, Vector2 hitDir)
    {
        role.Event_OnDie -= OnRoleDie;
        Dispose();
        gameObject.SetActive(false);
    }
}
