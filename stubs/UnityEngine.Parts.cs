// Part of the plain stand-in for Unity (see UnityEngine.cs): its events, and loading scene 0, the only one.
using System;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action listeners;

        public void AddListener(Action listener) => listeners += listener;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Build scene 0 again at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.reload = true;
    }
}
