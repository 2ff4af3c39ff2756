/*
 * Keeps a head-top HP bar tied to one role: Init subscribes to its HP-change and death events, and
 * death asks the combat field panel to remove the bar. Dispose unsubscribes both and clears the
 * owner, and does nothing when unbound.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 角色头顶的血量
/// </summary>
public class UI_FloatingHPBar : MonoBehaviour {

    public Image hpbar = null;

    public CombatRole ownerRole = null;


    

    /**
    * @param role : 冒血量的目标
    */ 
    public void InitFloatingHPBar(CombatRole role)
    {
        ownerRole = role;
        role.roleAttr.Event_OnHPChanged += UpdateHPBar;

        role.Event_OnDie += OnRoleDie;
    }
    
    public void Dispose_FloatingHPBar()
    {
        if (ownerRole != null)
        {
            ownerRole.roleAttr.Event_OnHPChanged -= UpdateHPBar;

            

            ownerRole.Event_OnDie -= OnRoleDie;

            ownerRole = null;
        }
    }

    public void UpdateHPBar(float curHP, float maxHP)
    {
        // Width is the HP share times 100 at a fixed height of 10; 30 of 120 HP gives 25.
        hpbar.rectTransform.sizeDelta = new Vector2(curHP / maxHP * 100f, 10f);
    }

    // 角色死亡事件
    private void OnRoleDie(CombatRole role, Vector2 hitDir)
    {
        UIManager.instance.combatfieldPanel.RemoveFloatingHPBar(this);
    }

}
