// A stand-in for the Unity engine: its objects and components, as far as the scripts use them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool m_destroyed;

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            Host.s_doomed.Add(obj);
        }

        // A clone of a GameObject with copies of its components, placed there and woken as a new object.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject clone = new GameObject(source.name + "(Clone)");
            clone.tag = source.tag;
            clone.m_components.Clear();
            foreach (Component component in source.m_components)
            {
                Component copy = component.Copy(clone);
                clone.m_components.Add(copy);
                if (copy is Transform)
                {
                    clone.transform = (Transform)copy;
                }
            }
            clone.transform.position = position;
            Host.Awake(clone);
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal bool m_active = true;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.s_objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool active { get { return m_active; } }
        public bool activeSelf { get { return m_active; } }

        public void SetActive(bool value)
        {
            m_active = value;
        }

        public static GameObject Find(string name)
        {
            return Host.s_objects.Find(o => o.m_active && o.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.s_objects.FindAll(o => o.m_active && o.tag == tag).ToArray();
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        // A Transform (a RectTransform) takes the place of the one the object has.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            if (component is Transform)
            {
                m_components.Remove(transform);
                transform = component as Transform;
            }
            m_components.Add(component);
            return component;
        }

        // Calls the method of that name on each script of the object; one that returns an IEnumerator runs as a coroutine.
        public void SendMessage(string methodName, object value = null)
        {
            if (Host.Send(this, methodName, value, false) == 0)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool m_awoken;
        internal bool m_started;

        public void StartCoroutine(IEnumerator routine)
        {
            Host.StartCoroutine(this, routine);
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        // Turns in degrees about each axis; a child follows its parent's place and its turn about the vertical axis.
        public Vector3 eulerAngles;
        public Transform parent;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Turn(localPosition, parent.eulerAngles.y); }
            set { localPosition = parent == null ? value : Turn(value - parent.position, -parent.eulerAngles.y); }
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = position + (relativeTo == Space.Self ? Turn(translation, eulerAngles.y) : translation);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            eulerAngles = eulerAngles + eulers;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        }

        // Turns v about the vertical axis: +z turns toward +x as the angle grows.
        private static Vector3 Turn(Vector3 v, float degrees)
        {
            double angle = degrees * System.Math.PI / 180.0;
            float cos = (float)System.Math.Cos(angle), sin = (float)System.Math.Sin(angle);
            return new Vector3(v.x * cos + v.z * sin, v.y, v.z * cos - v.x * sin);
        }
    }

    public class RectTransform : Transform { }

    public class Renderer : Component
    {
        public Material material = new Material();
        public bool enabled = true;
    }

    public class Material
    {
        public Color color = Color.white;

        // Only "_Color" has a meaning here: there is no renderer to use the others.
        public void SetColor(string name, Color value)
        {
            if (name == "_Color")
            {
                color = value;
            }
        }
    }

    public class Animator : Component { }
}
