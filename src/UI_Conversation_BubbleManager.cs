/*
 * Keeps a list of bubbles keyed by anchor transform, each a Text cloned from bubblePrefab under
 * this object. AddBubble creates or reuses the entry for an anchor; Update counts every life down
 * by frame time, repositions live bubbles over their anchors each frame, and destroys spent ones.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Speech bubbles above NPCs and roles. One bubble per owner: a new text replaces the old one and
/// restarts its time.
/// </summary>
public class UI_Conversation_BubbleManager : MonoBehaviour
{
    public Text bubblePrefab;

    class Bubble
    {
        public Transform anchor;
        public Text text;
        public float life;
    }

    List<Bubble> bubbleList = new List<Bubble>();

    public void AddBubbleForRole(ActiveObject_Base owner, string text, int width, float time)
    {
        AddBubble(owner.modelManager.topPoint, text, width, time);
    }

    public void AddBubbleForRole(CombatRole role, string text, int width, float time)
    {
        AddBubble(role.modelManager.topPoint, text, width, time);
    }

    void AddBubble(Transform anchor, string text, int width, float time)
    {
        // Matching is by anchor, so both AddBubbleForRole overloads share one bubble when they
        // reach the same topPoint.
        Bubble bubble = bubbleList.Find(b => b.anchor == anchor);
        if (bubble == null)
        {
            bubble = new Bubble();
            bubble.anchor = anchor;
            bubble.text = Instantiate<Text>(bubblePrefab, transform);
            bubbleList.Add(bubble);
        }
        bubble.text.gameObject.SetActive(true);
        bubble.text.text = text;
        bubble.text.rectTransform.sizeDelta = new Vector2(width, bubble.text.rectTransform.sizeDelta.y);
        bubble.life = time;
        UpdatePosition(bubble);
    }

    void Update()
    {
        // Walks backwards so RemoveAt does not shift entries still to be visited.
        for (int i = bubbleList.Count - 1; i >= 0; i--)
        {
            Bubble bubble = bubbleList[i];
            bubble.life -= Time.deltaTime;
            // A destroyed anchor compares equal to null under Unity's rules, so a bubble whose
            // owner is gone is removed on the next frame.
            if (bubble.life <= 0 || bubble.anchor == null)
            {
                Destroy(bubble.text.gameObject);
                bubbleList.RemoveAt(i);
                continue;
            }
            UpdatePosition(bubble);
        }
    }

    void UpdatePosition(Bubble bubble)
    {
        Vector3 pos = CameraManager.instance.combatCamera.WorldToScreenPoint(bubble.anchor.position);
        bubble.text.rectTransform.anchoredPosition = UIUtils.DeviceScreenPosToScreenPos(new Vector2(pos.x - Screen.width / 2f, pos.y - Screen.height / 2f));
    }
}
