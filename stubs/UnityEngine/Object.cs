// Stand-in for the engine's object model (UnityEngine.Object and GameObject): the engine's null (a
// destroyed object equals null and converts to false), finding, destroying at the end of the frame,
// and Instantiate cloning a whole hierarchy with the references inside it pointed at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Returns the bare name; Unity's ToString also appends the type in parentheses, such as
        /// "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) EngineHost.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Anything that is neither a GameObject nor a Component, such as a Texture, comes back
            // as the same instance, while Unity returns a copy of it.
            if (source == null) return original;
            var map = new Dictionary<Object, Object>();
            EngineHost.deferDepth++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, null, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            finally
            {
                EngineHost.deferDepth--;
            }
            EngineHost.WakeTree(clone);
            return original is GameObject ? clone : map[original];
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object clone = Instantiate(original);
            Transform t = clone is GameObject ? ((GameObject)clone).transform : ((Component)clone).transform;
            t.position = position;
            t.rotation = rotation;
            return clone;
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            clone.activeSelfField = source.activeSelfField;
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            if (parent != null) clone.transform.SetParent(parent, false);
            foreach (var component in source.components)
            {
                if (component is Transform) continue;
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                if (component is Behaviour) ((Behaviour)copy).enabledField = ((Behaviour)component).enabledField;
                clone.Attach(copy);
                map[component] = copy;
            }
            for (int i = 0; i < source.transform.childCount; i++)
                CloneTree(source.transform.GetChild(i).gameObject, clone.transform, map);
            return clone;
        }

        /// <summary>
        /// Copies what the engine's serializer would: public fields, not delegates; references into the cloned hierarchy point at the clones.
        /// </summary>
        private static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute)) || field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
                    // Private fields are skipped even with SerializeField, which Unity copies;
                    // values other than engine objects, arrays and generic lists, such as
                    // dictionaries or plain class instances, end up shared with the original,
                    // whereas Unity deep-copies serializable classes and leaves unserialized
                    // fields at their fresh values.
                    if (!field.IsPublic) continue;
                    field.SetValue(target, Remap(field.GetValue(source), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object found;
            if (value is Object) return map.TryGetValue((Object)value, out found) ? found : value;
            if (value is Array)
            {
                var array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map), i);
                return array;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in (IList)value) list.Add(Remap(item, map));
                return list;
            }
            return value;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        /// <summary>
        /// Active objects only, in the order they were made.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in EngineHost.objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type == typeof(GameObject)) found.Add(go);
                else found.AddRange(go.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool dontDestroyOnLoad;
        internal bool isAsset;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            EngineHost.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy
        {
            get { return activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (was != activeInHierarchy) EngineHost.HierarchyChanged(this, !was);
        }

        internal void Attach(Component component)
        {
            component.gameObjectField = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (activeInHierarchy) EngineHost.Wake(component);
            return component;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public bool CompareTag(string value) { return tag == value; }

        public static GameObject Find(string name)
        {
            // Matches the whole string against each object's own name and takes the first in
            // creation order; Unity's Find also reads a name containing '/' as a path down the
            // hierarchy.
            return EngineHost.objects.FirstOrDefault(go => !go.destroyed && go.name == name && go.activeInHierarchy);
        }

        /// <summary>
        /// Calls the named method on every script of this object; a text value is converted to
        /// the method's parameter type, as a typed command gives it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var component in components.ToList())
            {
                MethodInfo method = EngineHost.FindMethod(component.GetType(), methodName, value == null ? 0 : 1);
                if (method == null || component.destroyed) continue;
                received = true;
                object[] args = null;
                if (value != null)
                {
                    Type parameter = method.GetParameters()[0].ParameterType;
                    // Unity's SendMessage passes the value unchanged and fails when it does not
                    // fit the parameter; here a string is first converted with the invariant
                    // culture, so "3" reaches an int parameter as 3.
                    args = new[] { value is string && parameter != typeof(string) && parameter != typeof(object) ? Convert.ChangeType(value, parameter, System.Globalization.CultureInfo.InvariantCulture) : value };
                }
                EngineHost.Invoke(component, method, args);
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
