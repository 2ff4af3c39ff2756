/// <summary>
/// Holds one base attribute row: HP, attack, defense, crit and critBonus, and move speed.
/// </summary>
public class StaticData_RoleAttrItem
{
    public int attrId;
    public int maxHP;
    public int atk;
    public float def;
    public float crit;
    public float critBonus;
    public float moveSpeed;
    public string param1;
    public string param2;
}
