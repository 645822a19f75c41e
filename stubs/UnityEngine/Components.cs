// Stand-in for part of the Unity engine: the built-in components that src/ calls. Nothing is drawn
// or heard here: a SpriteRenderer holds only its colour and an AudioSource prints what it does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private static readonly List<Camera> cameras = new List<Camera>();
        public float orthographicSize = 5;

        public Camera()
        {
            cameras.Add(this);
        }

        /// <summary>The first live, active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                cameras.RemoveAll(camera => camera.destroyed);
                return cameras.Find(camera => camera.gameObject.activeInHierarchy && camera.tag == "MainCamera");
            }
        }

        /// <summary>Orthographic: the screen's centre is the camera's position, its height 2 × orthographicSize.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float worldPerPixel = 2 * orthographicSize / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (screen.x - Screen.width / 2f) * worldPerPixel,
                               centre.y + (screen.y - Screen.height / 2f) * worldPerPixel,
                               centre.z + screen.z);
        }
    }

    public sealed class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    /// <summary>Moves its object by velocity each physics step, with no gravity.</summary>
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    /// <summary>A trigger: each pair of active colliders that begins to overlap sends OnTriggerEnter2D to both objects.</summary>
    public abstract class Collider2D : Behaviour
    {
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public sealed class AudioSource : Behaviour
    {
        public float volume = 1;

        public void Play()
        {
            Console.WriteLine("audio: " + name + " plays");
        }

        public void Stop()
        {
            Console.WriteLine("audio: " + name + " stops");
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public abstract class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public sealed class Animator : Behaviour
    {
        private Dictionary<string, StateMachineBehaviour[]> states = new Dictionary<string, StateMachineBehaviour[]>();
        private string firstState;
        /// <summary>The stand-in's own: the state last entered.</summary>
        public string currentState;

        /// <summary>The stand-in's own: adds a state with its behaviours; the first added is entered on the animator's first frame.</summary>
        public void AddState(string stateName, params StateMachineBehaviour[] behaviours)
        {
            firstState = firstState ?? stateName;
            states[stateName] = behaviours;
        }

        /// <summary>Enters the state at once and calls OnStateEnter of its behaviours.</summary>
        public void Play(string stateName)
        {
            currentState = stateName;
            if (states.TryGetValue(stateName, out StateMachineBehaviour[] behaviours))
                foreach (StateMachineBehaviour behaviour in behaviours)
                    behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0);
        }

        internal void EnterFirstState()
        {
            if (currentState == null && firstState != null)
                Play(firstState);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>A running routine: `yield return null` waits one frame, WaitForSeconds that long in game time, a Coroutine until it ends.</summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal bool done;
        private int yieldFrame;
        private float resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool ready
        {
            get { return Engine.frame > yieldFrame && Time.time >= resumeTime && !(routine.Current is Coroutine inner && !inner.done); }
        }

        internal void Advance()
        {
            done = !routine.MoveNext();
            yieldFrame = Engine.frame;
            resumeTime = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }
}
