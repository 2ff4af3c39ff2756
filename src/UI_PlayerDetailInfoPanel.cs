using UnityEngine;

/// <summary>
/// Player detail panel of the HUD (hidden at start by UI_CombatField).
/// </summary>
public class UI_PlayerDetailInfoPanel : MonoBehaviour
{
}
