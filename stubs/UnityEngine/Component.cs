// Stand-in for part of the Unity engine: Component, Behaviour, MonoBehaviour and Transform, written
// from the callers in src/.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
        }

        public string tag
        {
            get { return owner.tag; }
        }

        public T GetComponent<T>() where T : class
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive) where T : class
        {
            if (!includeInactive && !owner.activeInHierarchy)
                return null;
            T found = owner.GetComponent<T>();
            foreach (Transform child in transform.children)
                found = found ?? child.GetComponentInChildren<T>(includeInactive);
            return found;
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield; the engine resumes it in later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // As in the engine, an inactive object starts none.
            Coroutine coroutine = new Coroutine(this, routine);
            coroutine.done = !gameObject.activeInHierarchy;
            if (!coroutine.done)
            {
                coroutine.Advance();
                Engine.coroutines.Add(coroutine);
            }
            return coroutine;
        }
    }

    public sealed class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        internal Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set { localPosition = parent == null ? value : Vector3.Divide(value - parent.position, parent.lossyScale); }
        }

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            if (parent != null)
                parent.children.Remove(this);
            parent = newParent;
            if (parent != null)
                parent.children.Add(this);
            // Only the world position is kept here. Unity's SetParent also adjusts local rotation
            // and scale so that the world ones stay the same.
            position = worldPosition;
        }
    }
}
