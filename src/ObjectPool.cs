/*
 * Hands out Transforms by resource path. Each path keeps a stack of inactive objects for reuse,
 * and a new object is instantiated from Resources when none is left. pathDic records the path of
 * every object the pool created, which is how RecycleObject finds the right stack for it.
 * CreateResMultiple warms a path by taking count objects and then recycling them all.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools instances of Resources prefabs by path. Pooled objects wait inactive under the pool, which
/// survives scene loads; an object taken with isKeepOnLoad false is moved out so it unloads with the scene.
/// </summary>
public class ObjectPool : MonoBehaviour {
    static ObjectPool _instance;
    public static ObjectPool instance {
        get {
            // AddComponent runs Awake at once, and Awake sets _instance, so the getter returns the
            // new pool without assigning it here.
            if (_instance == null) {
                new GameObject("ObjectPool").AddComponent<ObjectPool>();
            }
            return _instance;
        }
    }

    public Dictionary<string, int> staticRemainDic = new Dictionary<string, int>();
    Dictionary<string, Stack<Transform>> pool = new Dictionary<string, Stack<Transform>>();
    Dictionary<Transform, string> pathDic = new Dictionary<Transform, string>();

    void Awake() {
        _instance = this;
        DontDestroyOnLoad(gameObject);
        // Pre-spawned at the start: the target mark and each projectile of the table.
        staticRemainDic["Utils/ProjectileTargetPosMark"] = 2;
        if (StaticDataManager.projectileLib != null && StaticDataManager.projectileLib.projectileList != null) {
            foreach (StaticData_ProjectileItem p in StaticDataManager.projectileLib.projectileList) {
                staticRemainDic[p.resPath] = 2;
            }
        }
    }

    public void CreateResMultiple(string resPath, int count, bool isKeepOnLoad) {
        List<Transform> created = new List<Transform>();
        // All objects are taken before any is recycled, so count distinct instances get created
        // rather than one being reused.
        for (int i = 0; i < count; i++) {
            Transform t = GetObjectByResPath(resPath, isKeepOnLoad);
            if (t == null) {
                return;
            }
            created.Add(t);
        }
        for (int i = 0; i < created.Count; i++) {
            RecycleObject(created[i]);
        }
    }

    public Transform GetObjectByResPath(string resPath, bool isKeepOnLoad = true) {
        Stack<Transform> stack;
        Transform t = null;
        if (pool.TryGetValue(resPath, out stack)) {
            // An entry destroyed elsewhere compares equal to null in Unity, so it is popped and
            // dropped until a live one turns up.
            while (t == null && stack.Count > 0) {
                t = stack.Pop();
            }
        }
        if (t == null) {
            GameObject prefab = Resources.Load(resPath) as GameObject;
            if (prefab == null) {
                Debug.LogError("ObjectPool : no resource at " + resPath);
                return null;
            }
            GameObject go = Instantiate(prefab);
            go.name = prefab.name;
            t = go.transform;
            // Only objects the pool created are recorded, which lets RecycleObject tell them
            // apart.
            pathDic[t] = resPath;
        }
        t.SetParent(isKeepOnLoad ? transform : null);
        t.gameObject.SetActive(true);
        return t;
    }

    public void RecycleObject(Transform t) {
        if (t == null) {
            return;
        }
        string resPath;
        // An object the pool did not create is destroyed instead of being pooled.
        if (!pathDic.TryGetValue(t, out resPath)) {
            Destroy(t.gameObject);
            return;
        }
        t.gameObject.SetActive(false);
        t.SetParent(transform);
        Stack<Transform> stack;
        if (!pool.TryGetValue(resPath, out stack)) {
            stack = new Stack<Transform>();
            pool[resPath] = stack;
        }
        // Stops an object recycled twice from sitting in the stack twice and being handed out to
        // two callers.
        if (!stack.Contains(t)) {
            stack.Push(t);
        }
    }
}
