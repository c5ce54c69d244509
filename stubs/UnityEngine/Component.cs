// Stand-in for the engine's components (UnityEngine): Component, Behaviour, MonoBehaviour with its
// coroutines, and Transform with its parent, children and local and world placement.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectField;
        internal bool awoken;
        internal bool enableSent;

        public GameObject gameObject { get { return gameObjectField; } }
        public Transform transform { get { return gameObjectField.transform; } }
        public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }
        public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }

        public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObjectField.GetComponent(type); }
        public bool CompareTag(string value) { return gameObjectField.CompareTag(value); }
        public void SendMessage(string methodName, object value = null) { gameObjectField.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                if (value) EngineHost.Wake(this);
                else EngineHost.SendDisable(this);
            }
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal string methodName;
        internal object waitingFor;
        internal float resumeTime;
        internal int frame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal bool started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

        /// <summary>
        /// As the engine: a name that matches no coroutine method of this script logs an error and
        /// starts nothing.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            var method = EngineHost.FindMethod(GetType(), methodName, 0);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)method.Invoke(this, null), methodName);
        }

        private Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { routine = routine, methodName = methodName };
            coroutines.Add(coroutine);
            EngineHost.Step(this, coroutine);
            return coroutine;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var coroutine in coroutines.Where(c => c.methodName == methodName)) coroutine.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        public void StopAllCoroutines()
        {
            foreach (var coroutine in coroutines) coroutine.done = true;
            coroutines.Clear();
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform parentField;
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentField; } set { SetParent(value, true); } }
        public Transform root { get { return parentField == null ? this : parentField.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Enumeration runs over a copy of the child list, so reparenting children inside a foreach
        /// still reaches each one; Unity walks the live list by index, where the same loop skips
        /// every other child.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position, scale = lossyScale;
            Quaternion worldRotation = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentField != null) parentField.children.Remove(this);
            parentField = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
            }
            if (wasActive != gameObject.activeInHierarchy) EngineHost.HierarchyChanged(gameObject, !wasActive);
        }

        internal void Detach()
        {
            if (parentField != null) parentField.children.Remove(this);
            parentField = null;
        }

        private static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

        /// <summary>
        /// World scale is the per-axis product of local scales up the chain, ignoring rotation;
        /// Unity reads it off the world matrix, so a child turned 90° about z under a parent scaled
        /// (2,1,1) gets (2,1,1) here but about (1,2,1) in Unity. TransformPoint,
        /// InverseTransformPoint and the scale SetParent keeps all inherit this.
        /// </summary>
        public Vector3 lossyScale { get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
            set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
            set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }

        public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
    }
}
