// Part of the stand-in for the Unity engine (Unity does not run here): scene loading. No scene file
// exists; the host lays out each scene's objects in its sceneLoaded handler.
using System;

namespace UnityEngine.SceneManagement
{
    /// <summary>Loads scenes by name at the end of the frame (see Host.RunFrame).</summary>
    public static class SceneManager
    {
        /// <summary>Raised with the loaded name, after the old scene is gone; the handler builds the new one.</summary>
        public static event Action<string> sceneLoaded;

        public static void LoadScene(string sceneName)
        {
            Host.pendingScene = sceneName;
        }

        internal static Delegate[] Handlers()
        {
            return sceneLoaded == null ? new Delegate[0] : sceneLoaded.GetInvocationList();
        }
    }
}
