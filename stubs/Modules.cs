// A stand-in for the Unity engine, not Unity's code: time, input, the built-in components, the
// scene manager, UI and TextMeshPro members that the scripts in src/ call. Physics, rendering,
// sound and animation are not rebuilt: these only hold the values the scripts set and read.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
    }

    public static class Input
    {
        internal static string key;
        public static bool GetKeyDown(string name) => name == key;
        public static bool GetMouseButtonDown(int button) => key == "mouse " + button;
    }

    public static class Debug
    {
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application
    {
        public static void Quit() => Host.quit = true;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        public float progress { get; internal set; }
    }

    public class Collider : Component { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        internal override Component Copy()
        {
            var copy = (Renderer)base.Copy();
            copy.material = new Material { color = material.color };
            return copy;
        }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Component
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioSource : Component
    {
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    // A load takes effect on the next frame, when Host builds the scene.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Host.loading = sceneName;
            Host.loadingOperation = null;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return Host.loadingOperation = new AsyncOperation { progress = 0.9f };
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
        public Action onClick;

        // A user's click: the handler fires only while the button is interactable.
        public void Press()
        {
            if (interactable) onClick?.Invoke();
        }
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }
}
