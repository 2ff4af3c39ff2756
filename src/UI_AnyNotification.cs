/*
 * Shows a notification text that moves upward and destroys itself, either two seconds after
 * UpdataUI_AnyNotification or at once when clicked. A click stops the pending delay first, so only
 * one move-out runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UI_AnyNotification : MonoBehaviour
{
    public Text contentText;

    public void UpdataUI_AnyNotification(string content)
    {
        contentText.text = content;
        UIUtils.FitText2(contentText, 38);

        StartCoroutine(DoDelay());
    }

    public void OnBTNCallback_Click()
    {
        StopAllCoroutines();

        StartCoroutine(DoMoveOut());
    }

    IEnumerator DoDelay()
    {
        yield return new WaitForSeconds(2.0f);

        StartCoroutine(DoMoveOut());
    }

    IEnumerator DoMoveOut()
    {
        Vector2 pos = gameObject.GetComponent<RectTransform>().anchoredPosition;

        float curLife = 0;
        // Moves 500 units per second of TimeManager.deltaTime for one second, then destroys the
        // object.
        while (curLife < 1.0f)
        {
            curLife += TimeManager.deltaTime;

            float moveDistance = curLife * 500;
            gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos.x, pos.y + moveDistance);

            yield return null;
        }

        Destroy(gameObject);
    }
}
