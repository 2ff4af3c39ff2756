/*
 * Fire wall listener. OnStart plays the wall effect, passing the projectile's position, targetPos
 * and curLife, and fades the shadow sprite in. OnEnd fades the shadow out. The two hit events deal
 * damage with different call types and values.
 */
using UnityEngine;
using System.Collections;

public class ProjectileSkillListener_Goblin_Voodoo_FireWall : ProjectileSkillListener
{
    public SpriteRenderer shadowSprite;

    public override void SetOwner(BaseProjectile o)
    {
        base.SetOwner(o);
        eventDicNoParam.Add("OnStart", OnStart);
        eventDicNoParam.Add("OnHit", OnHit);
        eventDicNoParam.Add("OnHit_PlayerToEnemy", OnHit_PlayerToEnemy);
        eventDicNoParam.Add("OnEnd", OnEnd);
    }

    private void OnStart()
    {
        Skill_PlayerSceneEffect("Effects/FireWall/VFX_Goblin_Voodoo_FireWall", proOwner.transform.position, proOwner.targetPos, proOwner.curLife);
        StartCoroutine(DoShowShadow());
    }

    /// <summary>
    /// Opacity runs from 0 to 255 and rises by 2550 per second, so the fade takes about 0.1 s. At
    /// 60 fps each frame adds about 42.5, which reaches 255 in 6 frames.
    /// </summary>
    IEnumerator DoShowShadow()
    {
        float opacity = 0;
        Color c = shadowSprite.color;
        while (opacity < 255)
        {
            opacity += 255 * UnityEngine.Time.deltaTime * 10;

            if (opacity > 255)
            {
                // Clamping keeps alpha at exactly 1 and ends the loop.
                opacity = 255;
            }
            c.a = opacity / 255;
            shadowSprite.color = c;

            yield return null;
        }
    }

    private void OnHit()
    {
        Skill_Hit_DamageOnly(0.3f);
        Skill_PlayAudio("SFX/SFX_FireHit_01", true);
    }

    void OnHit_PlayerToEnemy()
    {
        Skill_Hit(0.2f);
        Skill_PlayAudio("SFX/SFX_FireHit_01", true);
    }

    void OnEnd()
    {
        StartCoroutine(DoHideShadow());
    }

    IEnumerator DoHideShadow()
    {
        // The fade-out always starts from full opacity, whatever the sprite's current alpha is.
        float opacity = 255;
        Color c = shadowSprite.color;
        while (opacity > 0)
        {
            opacity -= 255 * UnityEngine.Time.deltaTime * 10;

            if (opacity < 0)
            {
                opacity = 0;
            }
            c.a = opacity / 255;
            shadowSprite.color = c;

            yield return null;
        }
    }

}
