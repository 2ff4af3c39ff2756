/*
 * On hit, only adds the buff named by buffId, parsed with Fun.GetInt; if buffId is empty, the hit
 * does nothing.
 */
using UnityEngine;

public class ProjectileSkillListener_FollowDot_Net : ProjectileSkillListener
{
    //关联buff
    public string buffId;

    public override void SetOwner(BaseProjectile o)
    {
        base.SetOwner(o);

        eventDicNoParam.Add("OnHit", OnHit);
    }

    public void OnHit()
    {
        if (!string.IsNullOrEmpty(buffId))
            Skill_AddBuff(false, Fun.GetInt(buffId));
    }
}
