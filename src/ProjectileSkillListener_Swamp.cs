/*
 * Swamp listener that holds a pooled particle effect for as long as it runs. OnStart fetches the
 * effect, places it at the projectile and restarts its particles. OnHit gathers the touched roles
 * and adds buff 2011005 to them. OnEnd, or disabling the component, stops the particles.
 */
using UnityEngine;

public class ProjectileSkillListener_Swamp : ProjectileSkillListener
{
    private Transform effectGO;

    public override void SetOwner(BaseProjectile o)
    {
        base.SetOwner(o);
        eventDicNoParam.Add("OnStart", OnStart);
        eventDicNoParam.Add("OnHit", OnHit);
        eventDicNoParam.Add("OnEnd", OnEnd);
    }

    /// <summary>
    /// Covers the case where the listener is disabled before OnEnd, so the particles do not keep
    /// running.
    /// </summary>
    void OnDisable()
    {
        if (effectGO != null)
        {
            ParticleSystem[] ps = effectGO.transform.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < ps.Length; i++)
            {
                ps[i].Stop();
            }
        }
    }

    public void OnStart()
    {
        
        effectGO = ObjectPool.instance.GetObjectByResPath("Effects/Swamp/Effect_Swamp");
        // z is set to the projectile's y, not to its z.
        effectGO.transform.position = new Vector3(proOwner.transform.position.x, proOwner.transform.position.y, proOwner.transform.position.y);
        ParticleSystem[] ps = effectGO.transform.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < ps.Length; i++)
        {
            // Clear runs before Play so a reused pooled effect starts without leftover particles.
            ps[i].Clear();
            ps[i].Play();
        }
    }

    public void OnHit()
    {
        GetHitRoles();
        Skill_AddBuff(false, 2011005);
    }

    public void OnEnd()
    {
        if (effectGO != null)
        {
            ParticleSystem[] ps = effectGO.transform.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < ps.Length; i++)
            {
                ps[i].Stop();
            }
        }
        // Dropping the reference makes a later OnDisable skip the stop.
        effectGO = null;
    }
}
