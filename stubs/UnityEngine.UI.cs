// Stand-in for Unity's UI (UnityEngine.UI) and scene loading (UnityEngine.SceneManagement). Only the
// members that the scripts, the scenes and the host use.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Material material;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        float current;

        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>A change calls onValueChanged, as a drag or a set value does in Unity.</summary>
        public float value
        {
            get { return current; }
            set
            {
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public class SliderEvent
        {
            readonly List<Action<float>> listeners = new List<Action<float>>();

            public void AddListener(Action<float> listener) { listeners.Add(listener); }

            public void Invoke(float value) { listeners.ForEach(l => l(value)); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string activeScene = "";

        /// <summary>Every object not kept is destroyed, then the scene's objects are put in place (stubs/Scenes.cs).
        /// Called during a frame, it happens at that frame's end.</summary>
        public static void LoadScene(string sceneName)
        {
            EngineLoop.LoadScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeScene };
        }
    }
}
