/*
 * Shows one pooled floating text: it sets the string, restarts one of three pop animations, and an
 * animation event returns it to the combat field's pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_DamageTxt : MonoBehaviour
{
	public Text dmgStr;
	public Animator aniController;

	public void Update_DamageTxt(string str, int animIdx)
	{
		dmgStr.text = str;
		// An animIdx outside 0 to 2 changes the text but plays no animation.
		switch (animIdx)
		{
			case 0:
				
				aniController.Play("UI_DamageTxt_Pop_Normal", 0, 0);
				break;
			case 1:
				aniController.Play("UI_DamageTxt_Pop_Element_Left", 0, 0);
				break;
			case 2:
				aniController.Play("UI_DamageTxt_Pop_Element_Right", 0, 0);
				break;
		}
	}

	public void OnAniCallback_RecycleSelf()
	{
		UIManager.instance.combatfieldPanel.OnRecycleDamageTxt(this);
	}
}
