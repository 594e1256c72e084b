// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager, Scene and LoadSceneMode,
// and AsyncOperation (UnityEngine). A scene is whatever the builder that the host registered for its
// build index makes. Not the real engine.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>A scene load in progress (progress rises to 0.9 over three frames, then the scene loads
    /// if allowSceneActivation), or a finished operation.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex = -1;
        internal LoadSceneMode mode;

        public AsyncOperation()
        {
            allowSceneActivation = true;
        }

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; }

        internal void Complete()
        {
            progress = 1f;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        private readonly int index;

        internal Scene(int index)
        {
            this.index = index + 1;
        }

        public int buildIndex
        {
            get { return index - 1; }
        }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        private static readonly List<AsyncOperation> loads = new List<AsyncOperation>();

        /// <summary>Raised after a scene is built (its objects have had Awake / OnEnable).</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Host: the builder that makes the objects of the scene with that build index.</summary>
        public static void RegisterScene(int buildIndex, Action build)
        {
            builders[buildIndex] = build;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        }

        /// <summary>At once: destroys the objects that DontDestroyOnLoad does not keep (Single), runs the
        /// builder (Awake / OnEnable of the new objects wait until it returns), raises sceneLoaded.</summary>
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            Action build;
            if (!builders.TryGetValue(sceneBuildIndex, out build))
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been registered.");
                return;
            }
            if (mode == LoadSceneMode.Single)
                Engine.DestroySceneObjects();
            if (build != null)
                Engine.Build(build);
            Action<Scene, LoadSceneMode> handlers = sceneLoaded;
            if (handlers == null)
                return;
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try
                {
                    ((Action<Scene, LoadSceneMode>)d)(new Scene(sceneBuildIndex), mode);
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                }
            }
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        }

        /// <summary>The load happens in a later frame (see AsyncOperation); null if no such scene.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (!builders.ContainsKey(sceneBuildIndex))
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been registered.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            op.sceneIndex = sceneBuildIndex;
            op.mode = mode;
            loads.Add(op);
            return op;
        }

        /// <summary>Once a frame: progress +0.3 up to 0.9; at 0.9 with allowSceneActivation the scene loads.</summary>
        internal static void ProgressLoads()
        {
            foreach (AsyncOperation op in loads.ToArray())
            {
                if (op.progress < 0.9f)
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    loads.Remove(op);
                    LoadScene(op.sceneIndex, op.mode);
                    op.Complete();
                }
            }
        }

        internal static void ResetState()
        {
            builders.Clear();
            loads.Clear();
            sceneLoaded = null;
        }
    }
}
