/// <summary>
/// Holds one row of the loot item table: the underscore fields are raw language keys, resolved
/// through languageLib on every read, and randWeight or randWeight_Hard weights random drops
/// depending on difficulty.
/// </summary>
public class StaticData_LootItem
{
    public int itemId;
    public string _itemName;
    public string itemName { get { return StaticDataManager.languageLib.GetLanaguage(_itemName); } }
    public string _itemDes;
    public string itemDes { get { return StaticDataManager.languageLib.GetLanaguage(_itemDes); } }
    public string _itemLootHint;
    public string itemLootHint { get { return StaticDataManager.languageLib.GetLanaguage(_itemLootHint); } }
    public EnumDefine.ENUM_ItemType itemType;
    public string iconName;
    public int iconRareLv;
    public bool isSecrect;
    public int randWeight;
    public int randWeight_Hard;
    public int itemValue;
    public string param1;
    public string param2;
}
