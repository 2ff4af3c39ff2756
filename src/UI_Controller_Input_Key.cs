/*
 * Forwards pointer down and up on one action button to the input panel as its keyValue, unless
 * canControl is off. UpdateInputKeyForAction binds the key to a role and a skill: it shows one pip
 * per MP the skill costs and sets the rage ring. It also subscribes to the role's MP and rage
 * events so the pips dim and the ring fills as those change. DisposeInputKey removes that binding,
 * and OnUpdateCooldown shows the cooldown fill, held at zero while MP is short.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_Controller_Input_Key : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {

    private CombatRole ownerRole;
    private bool canControl;

    public string keyValue = string.Empty;
    public Image cooldownImage;
    public Text cooldownValue;

    public Image[] mgList;
    private int curNeedMG;

    public GameObject rageGO;
    public Image rageImage;
    public Image rageCostImage;
    private int curNeedRage;

    private bool isMPLeak = false;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!canControl)
            return;

        UIManager.instance.combatfieldPanel.inputPanel.BTNCallback_OnKeyDown(keyValue);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!canControl)
            return;

        UIManager.instance.combatfieldPanel.inputPanel.BTNCallback_OnKeyUp(keyValue);
    }

    /// <summary>
    /// A non-null role first unbinds the previous one so handlers do not stack, while a null role
    /// keeps the existing binding and only refreshes the skill display.
    /// </summary>
    public void UpdateInputKeyForAction (CombatRole role,StaticData_SkillItem skillitem,bool updateIcon = true, bool cc = true)
	{
        canControl = cc;

		if (role != null) {
			DisposeInputKey (updateIcon);

			ownerRole = role;
			role.roleAttr.Event_OnMPChanged += new Attribution.Delegate_Attribution_OnMPChanged (Role_roleAttr_Event_OnMPChanged);
            role.roleAttr.Event_OnRageChanged += new Attribution.Delegate_Attribution_OnRageChanged(Role_roleAttr_Event_OnRageChanged);
        }

        curNeedMG = skillitem.skillMP;
        for (int i=0; i<curNeedMG; i++) {
            mgList[i].gameObject.SetActive(true);       
        }
        for (int i= curNeedMG; i < mgList.Length; i++)
        {
            mgList[i].gameObject.SetActive(false);
        }
        if (updateIcon)
        {
            cooldownImage.sprite = UIUtils.GetSkillIconSprite(skillitem.skillIcon);
            cooldownImage.transform.parent.GetComponent<Image>().sprite = cooldownImage.sprite;
        }

        curNeedRage = skillitem.skillRage;
        rageGO.gameObject.SetActive(curNeedRage>0);
        // Turns the cost marker by the rage cost as a share of 100, so a cost of 25 gives -90
        // degrees.
        rageCostImage.rectTransform.localEulerAngles = new Vector3(0, 0, -1f * curNeedRage / 100f * 360);

        // The pips and the rage fill show the bound role at once, not from its next change.
        if (role!=null)
        {
            Role_roleAttr_Event_OnMPChanged(role.roleAttr.curMP, role.roleAttr.maxMP);
            Role_roleAttr_Event_OnRageChanged(role.roleAttr.curRage, role.roleAttr.maxRage);
        }
    }

    public void SetCanControl(bool value)
    {
        canControl = value;
    }

	public void DisposeInputKey (bool cleanIcons)
	{
		if (ownerRole != null) {
			ownerRole.roleAttr.Event_OnMPChanged -= new Attribution.Delegate_Attribution_OnMPChanged (Role_roleAttr_Event_OnMPChanged);
			ownerRole.roleAttr.Event_OnRageChanged -= new Attribution.Delegate_Attribution_OnRageChanged(Role_roleAttr_Event_OnRageChanged);

			ownerRole = null;
		}

		for (int i=0; i<mgList.Length; i++) {
			mgList [i].gameObject.SetActive (false);
		}

		if (cleanIcons) {
			cooldownImage.sprite = null;
			cooldownImage.transform.parent.GetComponent<Image> ().sprite = cooldownImage.sprite;
		}

        rageGO.gameObject.SetActive(false);
    }

	private void Role_roleAttr_Event_OnMPChanged (int curMP, int maxMP)
	{
		// The first curMP pips are opaque and the rest fade to 0.2 alpha; with 2 MP and three
		// pips, one pip is faded.
		for (int i =0; i< Mathf.Min(curMP,mgList.Length); i++) {
			mgList [i].color = new Color (1, 1, 1, 1f);
		}

		for(int i= curMP; i< mgList.Length;i++)
		{
			mgList [i].color = new Color (1, 1, 1, 0.2f);
		}

		isMPLeak = curMP < curNeedMG;
	}

	public void OnUpdateCooldown (float cooldownPer)
	{
		cooldownImage.fillAmount = cooldownPer;
		// While MP is below the skill's cost the fill shows empty, whatever the cooldown.
		if (isMPLeak) {
			cooldownImage.fillAmount = 0;
		}
	}

    private void Role_roleAttr_Event_OnRageChanged(int curRage, int maxRage)
    {
        if (curNeedRage > 0)
        {
            // Skills without a rage cost leave the fill untouched.
            rageImage.fillAmount = 1f * curRage / maxRage;
        }
    }
}
