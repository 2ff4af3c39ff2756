/*
 * Holds one projectile row: resource path, damage type, start and target offsets with their Rand
 * counterparts, height and duration.
 */
using UnityEngine;

public class StaticData_ProjectileItem
{
    public int projectileId;
    public string resPath;
    public DMGResult.ENUM_DMG_Type dmgType;
    public Vector2 startOffset;
    public Vector2 startOffsetRand;
    public Vector2 targetOffset;
    public Vector2 targetOffsetRand;
    public float height;
    public float duration;
    public string param1;
    public string param2;
}
