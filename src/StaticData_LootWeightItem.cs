/// <summary>
/// Holds one loot table row whose weight strings and countRange feed GetRandomItems.
/// </summary>
public class StaticData_LootWeightItem
{
    public int lootWeightId;
    public Vec2 countRange;
    public string idWeights;
    public string typeWeights;
    public int minItemValue;
    public string param1;
    public string param2;
}
