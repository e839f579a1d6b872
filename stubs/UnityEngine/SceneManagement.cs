// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): the host registers a builder for
// each scene name; a load destroys the scene objects not kept by DontDestroyOnLoad and builds the
// named scene at the end of the frame. Not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public float progress;
        public bool isDone;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pending;
        static AsyncOperation operation;

        /// <summary>For the host: the builder that creates a scene's objects.</summary>
        public static void Register(string name, Action build) => scenes[name] = build;

        public static void LoadScene(string sceneName) => pending = sceneName;

        // Reports 0.9 after one frame, as Unity before activation, and is done after the next.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            operation = new AsyncOperation();
            pending = sceneName;
            return operation;
        }

        internal static void EndOfFrame()
        {
            if (pending == null) return;
            if (operation != null && operation.progress < 0.9f)
            {
                operation.progress = 0.9f;
                return;
            }
            string name = pending;
            pending = null;
            Engine.LoadScene(scenes[name]);
            if (operation != null)
            {
                operation.progress = 1;
                operation.isDone = true;
                operation = null;
            }
        }
    }
}
