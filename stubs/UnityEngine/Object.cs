// Stand-in for Unity's UnityEngine.Object: name, destroyed-is-null equality, Find, Instantiate (deep hierarchy copy), Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public string name
        {
            get { Component c = this as Component; return c != null && !ReferenceEquals(c.gameObject, null) ? c.gameObject.name : objectName; }
            set { Component c = this as Component; if (c != null && !ReferenceEquals(c.gameObject, null)) c.gameObject.name = value; else objectName = value; }
        }

        static bool Dead(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !Dead(o);
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && this == other as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        static IEnumerable<Component> Live(Type type)
        {
            return EngineLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public static Object FindObjectOfType(Type type)
        {
            return Live(type).FirstOrDefault();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Live(typeof(T)).Cast<T>().ToArray();
        }

        public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (Dead(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object o = (Object)original.MemberwiseClone();
                o.name = original.name + "(Clone)";
                return o;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            Transform t = copy.transform;
            t.localPosition = source.transform.position;
            t.localRotation = source.transform.rotation;
            if (place)
            {
                t.position = position;
                t.rotation = rotation;
            }
            copy.RefreshTree();
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.CopyState(source);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
                if (!(c is Transform))
                    map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParentInternal(copy.transform, false);
            return copy;
        }

        static void CopyFields(object source, object copy, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
                if (t != typeof(MonoBehaviour))
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                            f.SetValue(copy, Remap(f.GetValue(source), map));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null)
                return null;
            if (map.TryGetValue(value, out mapped))
                return mapped;
            Array array = value as Array;
            if (array != null && array.Rank == 1)
            {
                Array n = (Array)array.Clone();
                for (int i = 0; i < n.Length; i++)
                    n.SetValue(Remap(array.GetValue(i), map), i);
                return n;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    list.Add(Remap(item, map));
                return list;
            }
            return value;
        }

        public static void Destroy(Object obj)
        {
            if (Dead(obj))
                return;
            if (obj is GameObject)
                ((GameObject)obj).DestroyTree();
            else if (obj is Component)
                ((Component)obj).DestroyComponent();
            else
                obj.destroyed = true;
        }
    }
}
