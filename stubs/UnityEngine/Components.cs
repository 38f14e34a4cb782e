// Stand-in for the Unity engine (not the engine): the engine's components and services the scripts call.
// What a player would see or hear and cannot be rendered here prints one line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Engine.Clear sets this clock back to zero at every scene load, unlike Unity's Time.time,
        /// which counts from the application's start.
        /// </summary>
        public static float time { get { return (float)Engine.time; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    // Kept in memory.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return ints.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public enum KeyCode { Alpha0, Alpha1 }

    public static class Input
    {
        // True in the frame after the host releases the key.
        public static bool GetKeyUp(KeyCode key)
        {
            return Engine.KeyUp(key);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            // This only prints the address; Unity hands it to the platform to open.
            Debug.Log("open url: " + url);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
    }

    // No physics world here: a ray never hits.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            return false;
        }
    }

    public class Collider : Component
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            // This prints the clip's name instead of playing it, as Unity would.
            Debug.Log("sound: " + clip.name);
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
    }

    public class Canvas : Behaviour
    {
    }

    public class Animation : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetInteger(string name, int value) { integers[name] = value; }
        public int GetInteger(string name) { return integers.TryGetValue(name, out int value) ? value : 0; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float value) ? value : 0f; }

        public void Play(string stateName)
        {
            Play(stateName, -1);
        }

        public void Play(string stateName, int layer)
        {
            Debug.Log("animation: " + name + " plays " + stateName);
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer)
        {
            // This switches with no blend and ignores the duration, unlike Unity, which crossfades
            // over it.
            Play(stateName, layer);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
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
        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.sceneName };
        }

        // The named scene becomes active and every object is destroyed at the frame's end.
        public static void LoadScene(string sceneName)
        {
            Debug.Log("scene loaded: " + sceneName);
            Engine.LoadScene(sceneName);
        }
    }
}

namespace UnityEngine.AI
{
    // Moves straight toward its destination at its speed each frame.
    public class NavMeshAgent : MonoBehaviour
    {
        private Vector3 target;
        private bool hasTarget;

        public float speed = 3.5f;
        public Vector3 velocity { get; private set; }
        /// <summary>
        /// This is always false because no path is computed, whereas Unity's agent reports true
        /// while a path is still being computed.
        /// </summary>
        public bool pathPending { get { return false; } }
        public float remainingDistance { get { return hasTarget ? Vector3.Distance(transform.position, target) : 0f; } }

        public Vector3 destination
        {
            get { return target; }
            set { target = value; hasTarget = true; }
        }

        void Update()
        {
            Vector3 gap = target - transform.position;
            float step = speed * Time.deltaTime;
            if (!hasTarget || gap.magnitude <= step)
            {
                if (hasTarget)
                    transform.position = target;
                velocity = Vector3.zero;
                return;
            }
            velocity = gap.normalized * speed;
            transform.position += velocity * Time.deltaTime;
        }
    }
}
