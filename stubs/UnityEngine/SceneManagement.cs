// Stand-in for the engine's scene loading (UnityEngine.SceneManagement). Loading a scene destroys
// the objects not kept with DontDestroyOnLoad, makes the scene active and raises sceneLoaded; what
// a scene holds is the host's to build. A load asked for by a script happens at the end of the
// frame, one asked for by the host at once. Written from the game's calls. Not the engine's code.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        private static readonly List<string> BuildScenes = new List<string>();
        private static string _pending;
        private static Scene _active = new Scene(string.Empty, -1);

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => _active;

        public static void LoadScene(int sceneBuildIndex) => LoadScene(BuildScenes[sceneBuildIndex]);

        public static void LoadScene(string sceneName)
        {
            if (Runtime.InFrame)
            {
                _pending = sceneName;
            }
            else
            {
                Load(sceneName);
            }
        }

        internal static void LoadPending()
        {
            if (_pending == null)
            {
                return;
            }
            var name = _pending;
            _pending = null;
            Load(name);
        }

        /// <summary>Scenes are numbered in the order they are first loaded.</summary>
        private static void Load(string sceneName)
        {
            if (!BuildScenes.Contains(sceneName))
            {
                BuildScenes.Add(sceneName);
            }
            Runtime.DestroySceneForLoad();
            _active = new Scene(sceneName, BuildScenes.IndexOf(sceneName));
            Host.BuildScene?.Invoke(sceneName);
            sceneLoaded?.Invoke(_active, LoadSceneMode.Single);
            Runtime.LevelWasLoaded(_active.buildIndex);
        }

        internal static void Clear()
        {
            _pending = null;
            _active = new Scene(string.Empty, -1);
        }
    }
}
