// Stand-in for part of the Unity engine: Object and GameObject, written from the callers in src/.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>A copy of a GameObject with its children and components, awake at once.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)Engine.Clone(original as GameObject);
        }

        /// <summary>Removes the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            Engine.destroyQueue.Add(obj);
        }

        // A destroyed object compares equal to null, as the engine's objects do.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool activeSelf = true;
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.scene.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy)
                Engine.Wake(this);
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() where T : class
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>Wakes the component at once, unless a level's builder is still running.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            if (activeInHierarchy)
                Engine.Wake(this);
            return component;
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.owner = this;
            components.Add(component);
            return component;
        }
    }
}
