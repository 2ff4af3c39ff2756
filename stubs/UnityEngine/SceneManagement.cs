// Stand-in for UnityEngine.SceneManagement: scenes are engine content, so a load only swaps the current scene and raises sceneLoaded.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string m_Path;
        public string path { get { return m_Path ?? ""; } }
        public string name { get { var p = path; return p.Substring(p.LastIndexOf('/') + 1); } }
        public static bool operator ==(Scene a, Scene b) { return a.m_Path == b.m_Path; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Path != b.m_Path; }
        public override bool Equals(object o) { return o is Scene s && s == this; }
        public override int GetHashCode() { return path.GetHashCode(); }
    }

    public static class SceneManager
    {
        // Frames an async load takes before the scene is in (progress rises to 0.9 meanwhile).
        public static int loadFrames = 3;
        static Scene active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        static SceneManager() { Engine.ResetHooks += () => active = default(Scene); }

        /// <summary>
        /// Before any load this gives a Scene with an empty path, unlike Unity, where the starting
        /// scene is already active.
        /// </summary>
        public static Scene GetActiveScene() { return active; }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Begin(sceneName, mode, loadFrames); }

        static AsyncOperation Begin(string sceneName, LoadSceneMode mode, int frames)
        {
            var op = new AsyncOperation();
            int frame = 0;
            Engine.OnFrame(() =>
            {
                if (++frame < frames || !op.allowSceneActivation) { op.progress = 0.9f * System.Math.Min(frame, frames - 1) / System.Math.Max(1, frames - 1); return true; }
                var scene = new Scene { m_Path = sceneName };
                if (mode == LoadSceneMode.Single)
                {
                    Engine.UnloadSceneObjects();
                    active = scene;
                }
                try { sceneLoaded?.Invoke(scene, mode); }
                finally { op.Complete(); }
                return false;
            });
            return op;
        }
    }
}
