/// <summary>
/// Holds one AI profile: its action list, params and a distanceCombat rectangle.
/// </summary>
public class StaticData_RoleAIItem
{
    public int aiId;
    public StaticData_RoleAIActionItem[] aiActionList;
    public string param1;
    public string param2;
    public UnityEngine.Rect distanceCombat;
}
