/*
 * Routes a press on a consumable slot to the input panel's use handler for row 1 or 2, chosen by
 * itemIdx; other values and releases do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_Controller_Input_KeyItem : MonoBehaviour , IPointerUpHandler, IPointerDownHandler
{

    public int itemIdx;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (itemIdx == 1)
        {
            UIManager.instance.combatfieldPanel.inputPanel.BTNCallback_OnUseItem01();
        } else if (itemIdx == 2)
        {
            UIManager.instance.combatfieldPanel.inputPanel.BTNCallback_OnUseItem02();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        
    }
}
