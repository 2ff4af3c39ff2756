/// <summary>
/// One talent map node row: position, condition ids, line ids and cost.
/// </summary>
public class StaticData_TalentMapItem
{
    public int talentMapId;
    public int talentId;
    public Vec2 mapPos;
    public int[] talentConditionList;
    public int[] lineIdList;
    public int costValue;
}
