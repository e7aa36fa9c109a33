// Stand-in for Unity's UI, event system and scene manager (UnityEngine.UI,
// UnityEngine.EventSystems, UnityEngine.SceneManagement): the members the scripts call.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        void OnEnable()
        {
            current = this;
        }

        /// <summary>
        /// The host presses buttons by name, never by a touch, so no touch rests on a UI element.
        /// </summary>
        public bool IsPointerOverGameObject()
        {
            return false;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scenes in build order, each with what builds it; the host gives them.
        public static (string name, Action build)[] scenes;
        internal static int current;

        /// <summary>Destroys the scene's objects and builds the scene of that index.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Length)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded: it is not in the build settings.");
                return;
            }
            current = sceneBuildIndex;
            PlayerLoop.Build(scenes[sceneBuildIndex].build);
        }
    }
}
