using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Two-page story view holding one pending callback at a time.
/// </summary>
public class UI_StoryBoard : MonoBehaviour {

    public GameObject page1;
    public GameObject page2;
    public Animator storyAnim;

    System.Action callback;

    public void ShowPage1(Action cb)
    {
        page1.SetActive(true);
        page2.SetActive(false);

        page1.GetComponent<Animator>().Play("Step1", 0, 0);
        // Replaces any pending callback, so an earlier one never runs.
        callback = cb;
    }

    public void ShowPage2(Action cb)
    {
        page1.SetActive(false);
        page2.SetActive(true);
        
        callback = cb;
    }

    /// <summary>
    /// The callback is cleared before running, so it fires at most once and a callback it sets for
    /// the next page is kept.
    /// </summary>
    public void OnAniEnd()
    {
        if (callback != null)
        {
            Action cb = callback;
            callback = null;
            cb();
        }
    }

    public void OnBTNCallback_Finish()
    {
        // Runs the pending callback before the view is hidden.
        OnAniEnd();
        this.gameObject.SetActive(false);
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
    }

}
