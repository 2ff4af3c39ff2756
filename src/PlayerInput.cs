/*
 * Relays HUD input to listeners. Update subscribes to the combat panel's action-button and movepad
 * events, and the handlers forward them through this component's delegates only while the static
 * canGetInput is set. DisableInput also sends a zero move, so a held direction does not keep a
 * role moving.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
	public delegate void Delegate_PlayerInput_OnUpdateMoveInput(Vector2 moveDir);
	public delegate void Delegate_PlayerInput_OnClickBTN(string actionName, bool isKeyDown);

	public static PlayerInput instance;
	public static bool canGetInput;

	public Delegate_PlayerInput_OnUpdateMoveInput Event_OnUpdateMoveInput;
	public Delegate_PlayerInput_OnClickBTN Event_OnClickBTN;
	UI_Controller_Input joinedPanel;

	void Awake()
	{
		instance = this;
	}

	// The HUD is built after this component, so it is joined once it exists.
	void Update()
	{
		if (UIManager.instance == null || UIManager.instance.combatfieldPanel == null)
			return;
		UI_Controller_Input panel = UIManager.instance.combatfieldPanel.inputPanel;
		// Once joined, this returns every frame; only a new panel instance triggers
		// resubscription.
		if (panel == null || panel == joinedPanel)
			return;
		// The old panel is unhooked first, so a replaced HUD stops calling in and no handler is
		// added twice.
		if (joinedPanel != null)
		{
			joinedPanel.Event_OnClickActionBTN -= OnClickActionBTN;
			joinedPanel.movepad.Event_OnUpdateMovement -= OnUpdateMovement;
		}
		joinedPanel = panel;
		panel.Event_OnClickActionBTN += OnClickActionBTN;
		panel.movepad.Event_OnUpdateMovement += OnUpdateMovement;
	}

	void OnClickActionBTN(string actionName, bool isKeyDown)
	{
		if (canGetInput && Event_OnClickBTN != null)
			Event_OnClickBTN(actionName, isKeyDown);
	}

	void OnUpdateMovement(Vector2 moveDir)
	{
		if (canGetInput && Event_OnUpdateMoveInput != null)
			Event_OnUpdateMoveInput(moveDir);
	}

	public static void EnableInput()
	{
		canGetInput = true;
	}

	public static void DisableInput()
	{
		canGetInput = false;
		if (instance != null && instance.Event_OnUpdateMoveInput != null)
			instance.Event_OnUpdateMoveInput(Vector2.zero);
	}
}
