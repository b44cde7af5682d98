// Stand-in for the game engine's scene objects (not the engine): objects, components, transforms
// and behaviours, written from how the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    public class Object {
        public string name;
        internal bool destroyed;

        // A destroyed object reads as null, as the scripts expect of `if (current_group)`.
        public static implicit operator bool(Object o) {
            return !(o is null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b) {
            if (!a || !b) {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public override bool Equals(object other) {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Clones the original's whole hierarchy at the scene root. References that led into the
        /// original hierarchy lead into the clone.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            // Only a GameObject can be passed here. A component original fails this cast, whereas
            // Unity clones the component's whole GameObject and returns the matching component of
            // the copy.
            var source = (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            GameObject clone = source.CloneTree(null, map);
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (Component copy in map.Values.OfType<Component>()) {
                copy.Remap(map);
            }
            return (T)map[original];
        }

        public static void Destroy(Object obj) {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float seconds) {
            if (obj) {
                Engine.doomed.Add((obj, Time.now + seconds));
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object {
            return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        internal virtual void DestroyNow() {
            destroyed = true;
        }
    }

    public class GameObject : Object {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes in this stub. Unity also calls OnEnable or OnDisable on the
        /// object's enabled behaviours when its active state in the hierarchy changes.
        /// </summary>
        public void SetActive(bool value) {
            active = value;
        }

        public bool CompareTag(string value) {
            return tag == value;
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type) {
            // No Awake or OnEnable runs here, unlike Unity, which calls them on a new behaviour of
            // an active object as it is added.
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name) {
            return scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map) {
            var copy = new GameObject(name) { tag = tag, active = active };
            map[this] = copy;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            map[transform] = copy.transform;
            foreach (Component component in components.Where(c => !(c is Transform))) {
                Component clone = copy.AddComponent(component.GetType());
                component.CopyFieldsTo(clone);
                map[component] = clone;
            }
            foreach (Transform child in transform) {
                child.gameObject.CloneTree(copy.transform, map);
            }
            return copy;
        }

        internal override void DestroyNow() {
            foreach (Transform child in transform) {
                child.gameObject.DestroyNow();
            }
            foreach (Component component in components) {
                component.DestroyNow();
            }
            transform.SetParent(null);
            scene.Remove(this);
            base.DestroyNow();
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        // The component's own fields, below Component and MonoBehaviour, copied as they are;
        // arrays are copied fresh.
        IEnumerable<FieldInfo> OwnFields() {
            for (Type t = GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType) {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    yield return field;
                }
            }
        }

        /// <summary>
        /// Every instance field is copied here, private and non-serialized ones too, and a List
        /// stays shared with the original. Unity copies only serialized fields and gives the clone
        /// its own lists.
        /// </summary>
        internal void CopyFieldsTo(Component clone) {
            foreach (FieldInfo field in OwnFields()) {
                object value = field.GetValue(this);
                field.SetValue(clone, value is Array array ? array.Clone() : value);
            }
        }

        internal void Remap(Dictionary<Object, Object> map) {
            foreach (FieldInfo field in OwnFields()) {
                object value = field.GetValue(this);
                if (value is Object reference && map.TryGetValue(reference, out Object clone)) {
                    field.SetValue(this, clone);
                }
                if (value is Object[] array) {
                    for (int i = 0; i < array.Length; i++) {
                        if (!(array[i] is null) && map.TryGetValue(array[i], out Object element)) {
                            array[i] = element;
                        }
                    }
                }
            }
        }
    }

    public class Transform : Component, IEnumerable {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Setting the parent keeps the world position, rotation and scale.
        /// </summary>
        public Transform parent {
            get => parentTransform;
            set {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                SetParent(value);
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = value ? value.lossyScale : new Vector3(1, 1, 1);
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            }
        }

        internal void SetParent(Transform value) {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        internal Vector3 lossyScale => parent ? Vector3.Scale(parent.lossyScale, localScale) : localScale;

        public Vector3 position {
            get => parent ? parent.TransformPoint(localPosition) : localPosition;
            set => localPosition = parent ? parent.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation {
            get => parent ? parent.rotation * localRotation : localRotation;
            set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
        }

        public Vector3 eulerAngles {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 TransformPoint(Vector3 point) {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent ? parent.TransformPoint(local) : local;
        }

        internal Vector3 InverseTransformPoint(Vector3 point) {
            Vector3 local = Quaternion.Inverse(localRotation) * ((parent ? parent.InverseTransformPoint(point) : point) - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        public void Rotate(Vector3 eulers) {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        public void Translate(Vector3 translation) {
            position = position + rotation * translation;
        }

        public IEnumerator GetEnumerator() {
            return children.ToList().GetEnumerator();
        }
    }

    public class MonoBehaviour : Component {
        internal bool started;

        /// <summary>
        /// Runs the routine at once up to its first yield; the frame loop resumes it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) {
            // Nothing is returned here, unlike Unity, whose StartCoroutine returns a Coroutine
            // handle that StopCoroutine accepts.
            Engine.StartRoutine(this, routine);
        }
    }
}
