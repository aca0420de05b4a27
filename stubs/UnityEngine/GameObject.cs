// Stand-in for Unity's UnityEngine.GameObject: components, active state, layer, tag, SendMessage; prefab assets (out of the scene, sent no messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool active = true, dying;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { Transform p = transform.parent; return active && (ReferenceEquals(p, null) || p.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            RefreshTree();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = Attach((Component)Activator.CreateInstance(componentType, true));
            c.Refresh();
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return InChildren().OfType<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return InChildren().OfType<T>().ToArray(); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy)
                    foreach (T c in t.gameObject.components.OfType<T>())
                        return c;
            return default(T);
        }

        IEnumerable<Component> InChildren()
        {
            return activeInHierarchy ? Tree(true).SelectMany(g => g.components) : Enumerable.Empty<Component>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy || isAsset)
                return;
            foreach (Component c in components.ToArray())
                if (!c.destroyed)
                    EngineLoop.Send(c, methodName, value, true);
        }

        internal IEnumerable<GameObject> Tree(bool activeOnly)
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                if (!activeOnly || child.gameObject.active)
                    foreach (GameObject g in child.gameObject.Tree(activeOnly))
                        yield return g;
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        internal void CopyState(GameObject source)
        {
            active = source.active;
            layer = source.layer;
            tag = source.tag;
        }

        internal void MarkAsset()
        {
            foreach (GameObject g in Tree(false))
            {
                g.isAsset = true;
                EngineLoop.objects.Remove(g);
            }
            active = true;
        }

        internal void RefreshTree()
        {
            foreach (GameObject g in Tree(false).ToArray())
                foreach (Component c in g.components.ToArray())
                    c.Refresh();
        }

        internal void DestroyTree()
        {
            if (dying)
                return;
            dying = true;
            GameObject[] tree = Tree(false).ToArray();
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    c.Disable();
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    c.Kill();
            transform.SetParentInternal(null, true);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                EngineLoop.objects.Remove(g);
            }
        }
    }
}
