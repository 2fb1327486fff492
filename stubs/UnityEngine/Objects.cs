// Stand-in for the engine: objects, their components and the messages the scripts receive.
// Written from the scripts' calls; it draws nothing and runs no frames of its own.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        private readonly List<Component> _components = new List<Component>();

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        public GameObject()
        {
            AddComponent<Transform>();
        }

        /// <summary>A Transform added here (such as a RectTransform) takes the place of the old one.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            if (component is Transform t)
            {
                _components.Remove(transform);
                transform = t;
            }
            _components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in _components)
                if (c is T found) return found;
            return null;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>Calls the method of that name, private too, on each behaviour of this object that has one.</summary>
        public void SendMessage(string methodName)
        {
            foreach (Component c in _components.ToArray())
                if (c is Behaviour b) b.Receive(methodName);
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>This object first, then its children, depth first.</summary>
        public T GetComponentInChildren<T>(bool includeInactive) where T : Component
        {
            T found = includeInactive || gameObject.activeSelf ? GetComponent<T>() : null;
            foreach (Transform child in transform.children)
                found = found ?? child.GetComponentInChildren<T>(includeInactive);
            return found;
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        /// <summary>A change sends OnEnable or OnDisable.</summary>
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Receive(value ? "OnEnable" : "OnDisable");
            }
        }

        internal void Receive(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(this, null);
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        public Vector3 position;
        internal readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform parent)
        {
            parent.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
