/*
 * Keeps a text outline and a shadow drifting. Every 5 to 10 seconds each one picks a random offset
 * within ±100 on each axis and a random colour. It then moves linearly toward them over that time,
 * while its alpha dips from 0.5 to 0 and back. The two effects run the same steps on separate
 * timers.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Effect_Text_Outline_Shadow : MonoBehaviour
{
    public UnityEngine.UI.Shadow otLine;
    public UnityEngine.UI.Shadow shadow;


    /// <summary>
    /// Starts at 0, so the first Update picks a target at once.
    /// </summary>
    float life;
    float startLife;
    Vector2 targetOutline = Vector2.zero;
    Color targetOutlineColor;
    Vector2 outlineLerpSpeed;
    Vector3 targetOutlineColorSpeed;


    float shadowlife;
    float shadowstartLife;
    Vector2 targetShadow = Vector2.zero;
    Color targetShadowColor;
    Vector2 shadowLerpSpeed;
    Vector3 targetShadowColorSpeed;

    void Update()
    {
        Vector2 olineDis = otLine.effectDistance;
        if (life >= 0.0f)
        {
            life -= TimeManager.deltaTime;
            if (life <= 0.0f)
            {
                targetOutline = new Vector2(Random.Range(-100.0f, 100.0f), Random.Range(-100.0f, 100.0f));
                targetOutlineColor = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
                life = Random.Range(5.0f, 10.0f);
                startLife = life;
                // The per-second rates are distance divided by life, so offset and colour land on
                // the target just as life reaches zero.
                outlineLerpSpeed = (targetOutline - olineDis) / life;
                targetOutlineColorSpeed = new Vector3((targetOutlineColor.r - otLine.effectColor.r), (targetOutlineColor.g - otLine.effectColor.g), (targetOutlineColor.b - otLine.effectColor.b)) / life;

            }
        }

        olineDis += outlineLerpSpeed * TimeManager.deltaTime;
        otLine.effectDistance = olineDis;

        // This adds the colour step with alpha 1, and the next line then replaces the alpha.
        otLine.effectColor = new Color(otLine.effectColor.r + targetOutlineColorSpeed.x * TimeManager.deltaTime, otLine.effectColor.g + targetOutlineColorSpeed.y * TimeManager.deltaTime, otLine.effectColor.b + targetOutlineColorSpeed.z * TimeManager.deltaTime);
        // Alpha is abs(life - start/2) / (start/2) * 0.5: with start 8 it is 0.5 at life 8, 0 at
        // life 4, and back near 0.5 as life nears 0. The retarget above sets startLife before its
        // first use here.
        otLine.effectColor = new Color(otLine.effectColor.r, otLine.effectColor.g, otLine.effectColor.b, (Mathf.Abs(life - startLife / 2.0f) / (startLife / 2.0f)) * 0.5f);

        Vector2 shadowDis = shadow.effectDistance;
        // Same steps as the outline, on its own timer, so the two drift out of step.
        if (shadowlife >= 0.0f)
        {
            shadowlife -= TimeManager.deltaTime;
            if (shadowlife <= 0.0f)
            {
                targetShadow = new Vector2(Random.Range(-100.0f, 100.0f), Random.Range(-100.0f, 100.0f));
                targetShadowColor = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
                shadowlife = Random.Range(5.0f, 10.0f);
                shadowstartLife = shadowlife;
                shadowLerpSpeed = (targetShadow - shadowDis) / shadowlife;
                targetShadowColorSpeed = new Vector3((targetShadowColor.r - shadow.effectColor.r), (targetShadowColor.g - shadow.effectColor.g), (targetShadowColor.b - shadow.effectColor.b)) / shadowlife;

            }
        }


        shadowDis += shadowLerpSpeed * TimeManager.deltaTime;

        shadow.effectDistance = shadowDis;

        shadow.effectColor = new Color(shadow.effectColor.r + targetShadowColorSpeed.x * TimeManager.deltaTime, shadow.effectColor.g + targetShadowColorSpeed.y * TimeManager.deltaTime, shadow.effectColor.b + targetShadowColorSpeed.z * TimeManager.deltaTime);
        shadow.effectColor = new Color(shadow.effectColor.r, shadow.effectColor.g, shadow.effectColor.b, (Mathf.Abs(shadowlife - shadowstartLife / 2.0f) / (shadowstartLife / 2.0f)) * 0.5f);
    }


}
