// Plain stand-in for Unity UI, TextMeshPro and Unity's scene manager: only what the project calls.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
    }

    public class Button : Component
    {
        public class ButtonClickedEvent
        {
            event Action listeners;
            public void AddListener(Action listener) => listeners += listener;
            public void Invoke() => listeners?.Invoke();
        }

        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Just stores the index in Engine.sceneToLoad; Unity instead starts loading and returns an
        /// AsyncOperation.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
