// Stand-in for the Unity engine (not Unity, not a rebuild): the object model that the game's
// scripts use. GameObjects, components, transforms and MonoBehaviour's coroutine and Invoke calls;
// the work behind them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // Like Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(Alive(a), Alive(b)); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        static Object Alive(Object o) { return (object)o == null || o.destroyed ? null : o; }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        internal Object Copy() { return (Object)MemberwiseClone(); }

        public static void Destroy(Object obj, float t = 0f) { Host.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object target) { ((target as Component)?.gameObject ?? (GameObject)target).kept = true; }
        public static T Instantiate<T>(T original) where T : Object { return Host.Instantiate(original); }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, live, kept;
        internal List<Component> components = new List<Component>();
        public Transform transform { get; internal set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (Type t in components)
                if (t != typeof(RectTransform))
                    AddComponent(t);
            Host.roots.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (live && was != activeInHierarchy)
            {
                if (value) Host.Wake(this);
                else Host.Disable(this);
            }
        }

        Component Attach(Component c)
        {
            c.go = this;
            c.name = name;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (live && activeInHierarchy) Host.WakeComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children)
                child.gameObject.Collect(found, includeInactive);
        }

        /// <summary>Calls the method on every component that has it, whatever its access.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToList())
                Host.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, enabledSent, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        /// <summary>
        /// Unlike Unity, whose SetParent and parent setter keep the world position by adjusting the
        /// local one, this stub keeps localPosition. A reparented object's world position therefore
        /// moves with its new parent.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (parentTransform == null) Host.roots.Remove(go);
            else parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent == null) Host.roots.Add(go);
            else newParent.children.Add(this);
        }

        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Unity applies the parents' rotation and scale here. This stub only sums local positions
        /// up the chain, so localScale never affects position.
        /// </summary>
        public Vector3 position { get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; } }
        public void Translate(Vector3 translation) { localPosition += translation; }
        /// <summary>
        /// Unlike Unity's, both of these ignore rotation and scale and only offset by this
        /// transform's world position.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) { return position + point; }
        public Vector3 InverseTransformPoint(Vector3 point) { return point - position; }
    }

    /// <summary>Anchors and pivots are taken as centred: the anchored position is the local one.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = value; } }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double due;
        internal long frame;
        internal bool done;
        internal List<Coroutine> waiters = new List<Coroutine>();
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { Host.Stop(routine); }
        public void StopAllCoroutines() { Host.StopCoroutines(this); }
        public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Host.CancelInvokes(this, null); }
        public void CancelInvoke(string methodName) { Host.CancelInvokes(this, methodName); }
    }
}
