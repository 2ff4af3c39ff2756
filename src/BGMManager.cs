/*
 * Plays looping music from Resources on one lazily created object that survives scene loads. The
 * volume it plays at is the settings volume (zero when music is off) times a fade factor, which
 * FadeBGM moves over time. Each new fade cancels the one before it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Background music player, created on first use. FadeBGM scales the music volume over real time,
/// so it also works while the game is paused.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class BGMManager : MonoBehaviour
{
    static BGMManager _instance;
    public static BGMManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("BGMManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<BGMManager>();
            }
            return _instance;
        }
    }

    float fade = 1f;

    void Awake()
    {
        // Also covers an instance placed in a scene, which then becomes the one the property
        // returns.
        _instance = this;
    }

    public void StartBGM(string resPath)
    {
        AudioSource source = GetComponent<AudioSource>();
        source.clip = Resources.Load(resPath, typeof(AudioClip)) as AudioClip;
        source.loop = true;
        UpdateVolumn();
        source.Play();
    }

    public void FadeBGM(float targetVolume, float time)
    {
        StopAllCoroutines();
        StartCoroutine(DoFade(targetVolume, time));
    }

    IEnumerator DoFade(float targetVolume, float time)
    {
        float startFade = fade;
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < startTime + time)
        {
            // Lerps from wherever the last fade left off; for example 1 to 0 over 2 s gives 0.5
            // after 1 s. A zero time skips the loop and jumps straight to the target.
            fade = Mathf.Lerp(startFade, targetVolume, (Time.realtimeSinceStartup - startTime) / time);
            UpdateVolumn();
            yield return null;
        }
        fade = targetVolume;
        UpdateVolumn();
    }

    void UpdateVolumn()
    {
        GetComponent<AudioSource>().volume = (Config.IsMusic ? Config.MusicVolumn : 0) * fade;
    }
}
