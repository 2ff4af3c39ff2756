using UnityEngine;

/// <summary>
/// Item crafter: opened as a page by ActiveObject_Discraft, or over another page for one item id
/// or a material list ("[id:n][id:n]").
/// </summary>
public class UI_ItemCrafter : MonoBehaviour
{
    public void Init_ItemCrafter()
    {
        throw new System.NotImplementedException();
    }

    public void ShowItemCraft_Craft(int itemId)
    {
        throw new System.NotImplementedException();
    }

    public void ShowItemCraft_Craft(string materialListStr)
    {
        throw new System.NotImplementedException();
    }
}
