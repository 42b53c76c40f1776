// Stand-in for Unity's player loop: the one scene's objects, message dispatch, coroutines,
// Invoke, 2D trigger contacts, deferred destroys and Instantiate's copy. Written from Unity's
// public documentation of those behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Scene
    {
        internal class PendingInvoke { public MonoBehaviour target; public string method; public float at; public int frame = Time.frameCount; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        internal static readonly List<string> errors = new List<string>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static IEnumerable<GameObject> All() => objects.Where(g => !g.destroyed).ToList();

        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform)
                foreach (var g in Subtree(child.gameObject)) yield return g;
        }

        /// <summary>Finds a message method by name in the type or its bases, any access level.
        /// argCount 1 picks the overload whose parameter is a Collider2D when there are several.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out var found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length == argCount)
                    .OrderBy(m => argCount == 1 && m.GetParameters()[0].ParameterType == typeof(Collider2D) ? 0 : 1)
                    .FirstOrDefault();
            return methods[(type, name, argCount)] = found;
        }

        internal static void Send(MonoBehaviour target, string message, params object[] args)
        {
            var m = FindMethod(target.GetType(), message, args.Length);
            if (m == null) return;
            if (args.Length == 1 && !m.GetParameters()[0].ParameterType.IsInstanceOfType(args[0])) return;
            Guard(() => m.Invoke(target, args));
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                errors.Add(inner.ToString());
                Debug.LogException(inner);
            }
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Send(mb, "OnEnable");
        }

        internal static void Activate(GameObject root)
        {
            foreach (var g in Subtree(root).ToList())
                foreach (var c in g.components.ToList())
                    if (g.activeInHierarchy) Wake(c);
        }

        internal static void Deactivate(GameObject root)
        {
            var stack = new Stack<GameObject>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                var g = stack.Pop();
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    StopCoroutines(mb);
                    if (mb.awoken && mb.enabled && !mb.destroyed) Send(mb, "OnDisable");
                }
                foreach (Transform child in g.transform)
                    if (child.gameObject.activeSelf) stack.Push(child.gameObject);
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var c in coroutines) if (c.owner == (object)mb) c.done = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, methodName = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.waiting = null;
            while (c.stack.Count > 0 && !c.done)
            {
                var top = c.stack.Peek();
                bool moved = false;
                Guard(() => moved = top.MoveNext());
                if (!moved) { c.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waiting = current;
                c.yieldFrame = Time.frameCount;
                if (current is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
            c.done = true;
        }

        static bool Due(Coroutine c, bool endOfFrame)
        {
            if (c.done) return false;
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return false; }
            if (c.waiting is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= c.yieldFrame) return false;
            if (c.waiting is WaitForSeconds) return Time.time >= c.resumeAt;
            if (c.waiting is Coroutine other) return other.done;
            return true;
        }

        internal static void RunFrame()
        {
            Time.frameCount++;
            Time.deltaTime = Time.FrameLength * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += Time.FrameLength;
            Input.BeginFrame();

            var behaviours = All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours)
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            foreach (var b in behaviours)
                if (b.started && b.isActiveAndEnabled) Send(b, "Update");

            foreach (var c in coroutines.ToList()) if (Due(c, false)) Step(c);
            foreach (var i in invokes.ToList())
                if (Time.time >= i.at && Time.frameCount > i.frame)
                {
                    invokes.Remove(i);
                    if (i.target) Send(i.target, i.method);
                }
            // This stub sends trigger messages once per frame, after Update and the ordinary
            // coroutine steps. Unity steps 2D physics on the fixed timestep before Update, so
            // there its trigger messages come before that frame's Update, and may come several
            // times in one frame or not at all.
            UpdateContacts();
            foreach (var c in coroutines.ToList()) if (Due(c, true)) Step(c);
            coroutines.RemoveAll(c => c.done);
            FlushDestroys();
            Input.EndFrame();
        }

        static void UpdateContacts()
        {
            var live = All().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if (live[i].Overlaps(live[j])) now.Add((live[i], live[j]));
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList()) Contact(pair, "OnTriggerExit2D");
            foreach (var pair in now.Where(p => !contacts.Contains(p)).ToList()) Contact(pair, "OnTriggerEnter2D");
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Contact((Collider2D a, Collider2D b) pair, string message)
        {
            // Physics messages reach disabled scripts too, but not inactive or destroyed objects.
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                if (self && self.gameObject.activeInHierarchy)
                    foreach (var mb in self.GetComponents<MonoBehaviour>()) Send(mb, message, other);
        }

        internal static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.Distinct().ToList();
                destroyQueue.Clear();
                foreach (var o in batch)
                {
                    if (!o) continue;
                    if (o is GameObject g) DestroyObject(g);
                    else if (o is Component c) DestroyComponent(c);
                }
            }
        }

        static void DestroyObject(GameObject g)
        {
            if (g.activeInHierarchy) Deactivate(g);
            var all = Subtree(g).ToList();
            foreach (var x in all)
                foreach (var mb in x.components.OfType<MonoBehaviour>())
                    if (mb.awoken) Send(mb, "OnDestroy");
            g.transform.parentTransform?.children.Remove(g.transform);
            foreach (var x in all)
            {
                x.destroyed = true;
                foreach (var c in x.components) { c.destroyed = true; if (c is MonoBehaviour mb) StopCoroutines(mb); }
            }
            objects.RemoveAll(x => x.destroyed);
        }

        static void DestroyComponent(Component c)
        {
            // This stub ignores an attempt to destroy a Transform without saying anything. Unity
            // also refuses it, but logs an error.
            if (c is Transform) return;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                if (mb.isActiveAndEnabled) Send(mb, "OnDisable");
                if (mb.awoken) Send(mb, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        internal static void Clear()
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            contacts.Clear();
            errors.Clear();
        }

        // ---- Instantiate: copies the hierarchy, its serialized fields and its listeners ----

        internal static Object Instantiate(Object original)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, from.GetType(), map);
            if (copy.activeInHierarchy) Activate(copy);
            return original is Component c ? (Object)map[c] : copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = g;
            var st = source.transform;
            var t = g.transform;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localScale = st.localScale;
            t.localRotation = st.localRotation;
            ((RectTransform)t).sizeDelta = ((RectTransform)st).sizeDelta;
            if (parent != null) { t.parentTransform = parent; parent.children.Add(t); }
            foreach (var c in source.components.Skip(1).Where(c => !c.destroyed))
                map[c] = g.AddComponentInternal(c.GetType());
            foreach (Transform child in st) CopyTree(child.gameObject, t, map);
            return g;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.IsDefined(typeof(CompilerGeneratedAttribute)))
                        && !f.IsDefined(typeof(NonSerializedAttribute)))
                        yield return f;
        }

        /// <summary>As Unity's serializer: a serialized string, list, array or serializable class is
        /// never null, but empty.</summary>
        internal static void InitSerialized(object obj, Type type, int depth)
        {
            foreach (var f in SerializedFields(type))
            {
                if (f.GetValue(obj) != null || f.IsInitOnly) continue;
                Type t = f.FieldType;
                object value = null;
                if (t == typeof(string)) value = "";
                else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                else if (depth < 7 && t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute)) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    value = Activator.CreateInstance(t);
                    InitSerialized(value, t, depth + 1);
                }
                if (value != null) f.SetValue(obj, value);
            }
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(type))
            {
                object v = f.GetValue(from);
                if (TryClone(v, map, out object cloned)) f.SetValue(to, cloned);
            }
        }

        static bool TryClone(object v, Dictionary<object, object> map, out object result)
        {
            result = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object uo) { if (map.TryGetValue(uo, out var m)) result = m; return true; }
            if (v is Array arr)
            {
                var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) if (TryClone(arr.GetValue(i), map, out var e)) copy.SetValue(e, i);
                result = copy;
                return true;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) { TryClone(item, map, out var e); list.Add(e); }
                result = list;
                return true;
            }
            // This stub copies delegate fields to the clone with remapped targets. Unity's
            // serializer does not serialize delegates, so Instantiate there does not copy them.
            if (v is Delegate d) { result = CloneDelegate(d, map); return true; }
            // This stub copies and retargets every UnityEvent listener, including those added with
            // AddListener. Unity's Instantiate copies only persistent listeners, so listeners
            // added at runtime are not on the clone.
            if (v is UnityEventBase ev) { result = ev.CopyFor(d => CloneDelegate(d, map)); return true; }
            if (type.IsDefined(typeof(SerializableAttribute)) || type.IsDefined(typeof(CompilerGeneratedAttribute)))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                // Registering the copy in map means two fields sharing one serializable object
                // also share its copy. Unity's serializer without SerializeReference gives each
                // field its own copy.
                map[v] = copy;
                CopyFields(v, copy, type, map);
                result = copy;
                return true;
            }
            return false;
        }

        /// <summary>A listener on an object inside the copied hierarchy calls the copy's method.</summary>
        static Delegate CloneDelegate(Delegate d, Dictionary<object, object> map)
        {
            object target = d.Target;
            if (target == null) return d;
            if (map.TryGetValue(target, out var mapped)) return Delegate.CreateDelegate(d.GetType(), mapped, d.Method);
            if (target.GetType().IsDefined(typeof(CompilerGeneratedAttribute)) && TryClone(target, map, out var closure))
                return Delegate.CreateDelegate(d.GetType(), closure, d.Method);
            return d;
        }
    }
}
