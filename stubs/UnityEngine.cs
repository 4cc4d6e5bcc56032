// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.UI): not Unity itself.
// It holds only the members the game's scripts call, plus the engine's part that the start needs:
// loading a scene from a registered builder and running frames with the keys pressed in them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 one => new(1, 1);
        public static Vector2 operator *(Vector2 v, float f) => new(v.x * f, v.y * f);
    }

    public record struct Vector2Int(int x, int y)
    {
        public static Vector2Int operator -(Vector2Int a, Vector2Int b) => new(a.x - b.x, a.y - b.y);
    }

    public record struct Vector3(float x, float y, float z = 0)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public record struct Color(float r, float g, float b)
    {
        public static Color white => new(1, 1, 1);
        public static Color green => new(0, 1, 0);
        public static Color red => new(1, 0, 0);
    }

    public static class Mathf
    {
        public static int Abs(int value) => Math.Abs(value);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode { A, D, S, W, G, H, J, K, Space, Escape, LeftArrow, RightArrow, UpArrow, DownArrow, Keypad1, Keypad2, Keypad3, Keypad4, KeypadEnter }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new();
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    // Một placeholder không vẽ gì; chỉ mang tên để biết ô đang hiện gì.
    public class Sprite
    {
        public string name;
    }

    public enum SpriteDrawMode { Sliced }

    public class GameObject
    {
        internal static List<GameObject> scene = new();
        internal readonly List<Component> components = new();
        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) => activeSelf = value;
        public static GameObject Find(string name) => scene.Find(o => o.activeSelf && o.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(o => o.tag == tag).ToArray();
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        private Transform parentTransform;
        private Vector3 localPosition;

        // Như Unity: đổi cha vẫn giữ nguyên vị trí trên thế giới.
        public Transform parent
        {
            get => parentTransform;
            set { Vector3 world = position; parentTransform = value; position = world; }
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size;
        public SpriteDrawMode drawMode;
        public string sortingLayerName;
        public int sortingOrder;
    }

    public class BoxCollider : Component { }

    public class Animator : Component
    {
        public void SetBool(string name, bool value) { }
        public void SetInteger(string name, int value) { }
    }

    // Phần của engine: mỗi khung hình nhận các phím được nhấn rồi gọi Update theo thứ tự tạo.
    public static class Engine
    {
        public static void Frame(IEnumerable<KeyCode> keys)
        {
            Input.pressed = new HashSet<KeyCode>(keys);
            foreach (Component component in GameObject.scene.Where(o => o.activeSelf).SelectMany(o => o.components).ToList())
                Call(component, "Update");
            Input.pressed.Clear();
        }

        internal static void Call(Component component, string method)
        {
            try
            {
                component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> Builders = new();

        // Như Unity: thay các đối tượng của cảnh cũ, gọi mọi Awake rồi mới đến mọi Start.
        public static void LoadScene(string sceneName)
        {
            GameObject.scene.Clear();
            Builders[sceneName]();
            List<Component> components = GameObject.scene.SelectMany(o => o.components).ToList();
            components.ForEach(c => Engine.Call(c, "Awake"));
            components.ForEach(c => Engine.Call(c, "Start"));
        }
    }
}

namespace UnityEngine.UI
{
    // Trò chơi không dùng gì của UnityEngine.UI; kiểu này chỉ để lệnh using tìm thấy không gian tên.
    public class Placeholder { }
}
