// Stand-in of Unity's UI, EventSystems, SceneManagement and Audio modules: plain records, and a
// scene manager over the build list the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// Changing minValue or maxValue here does not re-clamp the stored value, unlike Unity's
        /// Slider, which re-applies its value when either limit changes.
        /// </summary>
        public float minValue;
        public float maxValue = 1f;
        float current;
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
        public float normalizedValue
        {
            get => maxValue == minValue ? 0 : (current - minValue) / (maxValue - minValue);
            set => this.value = minValue + value * (maxValue - minValue);
        }
    }

    public class Button : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject { get; private set; }
        void OnEnable() { current = this; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// SetFloat takes any name and returns true, where Unity's mixer returns false for a name
        /// that is not an exposed parameter; GetFloat here fails only for names never set.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> buildList = new List<(string, Action)>();
        static int active = -1;
        static int pending = -1;

        /// <summary>Host API: adds a scene to the build list; build creates its objects.</summary>
        public static void Register(string name, Action build) => buildList.Add((name, build));

        public static Scene GetActiveScene() =>
            new Scene { buildIndex = active, name = active >= 0 && active < buildList.Count ? buildList[active].name : "" };

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildList.Count)
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
            else pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            int index = buildList.FindIndex(s => s.name == sceneName);
            if (index < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            else pending = index;
        }

        /// <summary>Called at the end of a frame: unloads the scene and builds the pending one.</summary>
        internal static void LoadPending()
        {
            if (pending < 0) return;
            active = pending;
            pending = -1;
            Engine.UnloadScene();
            buildList[active].build();
            Engine.Flush();
        }

        internal static void Reset() { buildList.Clear(); active = -1; pending = -1; }
    }
}
