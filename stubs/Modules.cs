// A plain stand-in for the Unity engine's scenes (built by code the host registers), pointer events and
// TextMeshPro text.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Dictionary<string, Action> scenes = new();

        public static void LoadScene(string sceneName)
        {
            Engine.objects.Clear();
            Engine.invokes.Clear();
            scenes[sceneName]();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";

        public void SetText(string sourceText) => text = sourceText;
    }
}
