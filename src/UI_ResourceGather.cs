using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pooled icon of a gathered resource that flies from where it was picked up to the gatherer over
/// half a second, then returns to the pool.
/// </summary>
public class UI_ResourceGather : MonoBehaviour
{
    public Image icon;

    [System.NonSerialized]
    public CombatRole ownerRole;
    float life;

    public void Update_ResourceGather(StaticData_LootItem lootData, CombatRole role)
    {
        ownerRole = role;
        UIUtils.SetImageLootIcon(icon, lootData, 64f);
        life = 0.5f;
    }

    void Update()
    {
        if (life <= 0)
        {
            return;
        }
        life -= Time.deltaTime;
        RectTransform rt = GetComponent<RectTransform>();
        if (ownerRole != null)
        {
            Vector2 tarPos = UIUtils.InputPosToScreenPos(Camera.main.WorldToScreenPoint(ownerRole.transform.position));
            rt.anchoredPosition = Vector2.Lerp(rt.anchoredPosition, tarPos, Mathf.Clamp01(Time.deltaTime / Mathf.Max(life, Time.deltaTime)));
        }
        if (life <= 0)
        {
            ownerRole = null;
            ObjectPool.instance.RecycleObject(transform);
        }
    }
}
