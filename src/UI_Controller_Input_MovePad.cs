/*
 * Acts as a virtual joystick. While a pointer is down, LateUpdate moves the handle to the pointer,
 * clamped to 60 units from the pad's centre, and reports the offset divided by 60, so the
 * direction's length never exceeds 1. Releasing returns the pad and handle to the configured
 * position and reports zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_Controller_Input_MovePad : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {

	public delegate void Delegate_UIController_MovePad_OnUpdateMovement(Vector2 moveDir);
	public Delegate_UIController_MovePad_OnUpdateMovement Event_OnUpdateMovement;

	public RectTransform rectTrans;
	public Image movementBG;
	public GameObject movementHandlerGO;
	public Image movementHandler;

	void Awake ()
	{
		rectTrans = GetComponent<RectTransform> ();
	}


	private PointerEventData eData;
	/// <summary>
	/// A pointer 30 units to the right gives (0.5, 0), while one 120 units to the right is clamped
	/// to 60 and gives (1, 0).
	/// </summary>
	void LateUpdate ()
	{
		if (eData != null) {
			Vector2 epos = UIUtils.InputPosToScreenPosLeftBottom (eData.position);

			Vector2 dis = epos - rectTrans.anchoredPosition;
			if (dis.magnitude > 60) {
				epos = rectTrans.anchoredPosition + dis.normalized * 60;
			}
			movementHandlerGO.GetComponent<RectTransform> ().anchoredPosition = epos;

			if (Event_OnUpdateMovement != null) {
				Vector2 moveDir = epos - rectTrans.anchoredPosition;
				moveDir = moveDir / 60f;
				Event_OnUpdateMovement (moveDir);
			}
		}
	}

	public void OnPointerDown (PointerEventData eventData)
	{

		eData = eventData;

        // Unless the pad is static, a press moves the pad centre to the touch point, so movement
        // is measured from where the touch began.
        if (!Config.IsStaticMovePad)
        {
            rectTrans.anchoredPosition = UIUtils.InputPosToScreenPosLeftBottom(eventData.position);
        
            movementHandlerGO.GetComponent<RectTransform>().anchoredPosition = UIUtils.InputPosToScreenPosLeftBottom(eventData.position);
        }
    }

	public void OnPointerUp (PointerEventData eventData)
	{
		eData = null;

        rectTrans.anchoredPosition = new Vector2(Config.MovePad_X, Config.MovePad_Y);
        movementHandlerGO.GetComponent<RectTransform>().anchoredPosition = rectTrans.anchoredPosition;
        if (Event_OnUpdateMovement != null) {
			Event_OnUpdateMovement (Vector2.zero);
		}
    }

    public void HideMovepad()
    {
        rectTrans.gameObject.SetActive(false);
        movementHandlerGO.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the pad again after HideMovepad and recentres it at the configured position.
    /// </summary>
    public void ResetMovePad()
    {
        rectTrans.gameObject.SetActive(true);
        movementHandlerGO.gameObject.SetActive(true);
        rectTrans.anchoredPosition = new Vector2(Config.MovePad_X,Config.MovePad_Y);
        movementHandlerGO.GetComponent<RectTransform>().anchoredPosition = rectTrans.anchoredPosition;
    }
}
