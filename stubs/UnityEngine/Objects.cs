// Stand-in for Unity's object model: Object, GameObject, Component, Transform and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        /// <summary>
        /// A Component argument throws an InvalidCastException here, unlike Unity, which clones
        /// that component's GameObject and returns the copied component.
        /// </summary>
        public static Object Instantiate(Object original) { return Host.Copy((GameObject)original, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Host.Copy((GameObject)original, t => { t.position = position; t.rotation = rotation; });
        }

        public static void Destroy(Object obj) { Host.Doom(obj); }
        public static void DestroyObject(Object obj) { Host.Doom(obj); }

        /// <summary>
        /// Keeps the whole tree under the target's root, where Unity acts only on root objects and
        /// warns for any other.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.kept = true;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool inScene;
        internal bool kept;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            inScene = !Host.buildingPrefab;
            if (inScene) Host.objects.Add(this);
            Attach(new Transform());
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = Attach((Component)Activator.CreateInstance(type));
            if (inScene) Host.Awaken(c);
            return c;
        }

        public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        /// <summary>
        /// Matches exact names only, unlike Unity, which also takes a slash-separated hierarchy
        /// path.
        /// </summary>
        public static GameObject Find(string name) { return Host.objects.FirstOrDefault(o => o.name == name); }
        /// <summary>
        /// A tag that no object has gives null, and any string is accepted, unlike Unity, which
        /// throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return Host.objects.FirstOrDefault(o => o.tag == tag); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Camera camera { get { return gameObject.camera; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public sealed class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Quaternion localRot = Quaternion.identity;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // A Quaternion of all zeros (new Quaternion()) acts as the identity, as in Unity.
        static Quaternion Valid(Quaternion q) { return q.x == 0 && q.y == 0 && q.z == 0 && q.w == 0 ? Quaternion.identity : q; }

        public Quaternion localRotation { get { return localRot; } set { localRot = Valid(value); } }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                var p = position;
                var r = rotation;
                Link(value);
                position = p;
                rotation = r;
            }
        }

        internal void Link(Transform newParent)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public Vector3 position
        {
            // Parent scale is ignored, unlike Unity, where the parent's scale also stretches the
            // child's world position.
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? Valid(value) : Quaternion.Inverse(parentTransform.rotation) * Valid(value); }
        }

        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
        public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
        public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }

        public void Rotate(Vector3 eulerAngles) { localRotation = localRot * Quaternion.Euler(eulerAngles); }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

        // This transform and all below it, depth first.
        internal IEnumerable<Transform> Tree()
        {
            yield return this;
            foreach (var child in children.ToList())
                foreach (var t in child.Tree()) yield return t;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }
}
