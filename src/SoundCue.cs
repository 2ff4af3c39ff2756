/*
 * Static entry points either fetch a pooled copy or instantiate a fresh one, make sure it carries
 * a SoundCue, and call Play. Play sets the volume from Config, starts the AudioSource and
 * schedules DoRelease for the clip's length. Stop cancels that schedule and silences the source.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// One sound prefab. Pooled cues ("Audio/" + path) go back to the pool when the clip ends; forced
/// cues are fresh copies destroyed at the end. The volume follows the setting of the object's tag.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundCue : MonoBehaviour
{
    public static void PlayPrefabAndDestroy(string resPath)
    {
        Transform sfx = ObjectPool.instance.GetObjectByResPath("Audio/" + resPath, true);
        if (sfx != null)
        {
            PlayPrefabAndDestroy(sfx);
        }
    }

    public static void PlayPrefabAndDestroy(Transform sfx)
    {
        GetCue(sfx.gameObject).Play(true);
    }

    public static void PlayPrefabAndDestoryForce(string resPath)
    {
        GameObject prefab = Resources.Load("Audio/" + resPath) as GameObject;
        if (prefab != null)
        {
            GetCue(Instantiate(prefab)).Play(false);
        }
    }

    public static void Stop(GameObject go)
    {
        SoundCue cue = GetCue(go);
        cue.StopAllCoroutines();
        cue.GetComponent<AudioSource>().Stop();
    }

    static SoundCue GetCue(GameObject go)
    {
        SoundCue cue = go.GetComponent<SoundCue>();
        // Reuses an existing SoundCue or adds one; because of RequireComponent, adding it also
        // adds an AudioSource if the object lacks one.
        return cue != null ? cue : go.AddComponent<SoundCue>();
    }

    public void UpdateVolumn()
    {
        float volume = Config.IsSFX ? Config.SFXVolumn : 0;
        if (gameObject.tag == "MUSIC")
        {
            volume = Config.IsMusic ? Config.MusicVolumn : 0;
        }
        else if (gameObject.tag == "AMB")
        {
            volume = Config.IsAMB ? Config.AMBVolumn : 0;
        }
        GetComponent<AudioSource>().volume = volume;
    }

    void Play(bool isPooled)
    {
        AudioSource source = GetComponent<AudioSource>();
        UpdateVolumn();
        source.Play();
        // Cancels any release still pending from an earlier Play of this object, so a replayed cue
        // is not recycled or destroyed partway through the new clip.
        StopAllCoroutines();
        StartCoroutine(DoRelease(source.clip != null ? source.clip.length : 0f, isPooled));
    }

    IEnumerator DoRelease(float time, bool isPooled)
    {
        // This is a real-time wait, so a paused or slowed Time.timeScale does not stretch it; with
        // no clip the wait is zero and release follows almost at once.
        yield return new WaitForSecondsRealtime(time);
        if (isPooled)
        {
            ObjectPool.instance.RecycleObject(transform);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
