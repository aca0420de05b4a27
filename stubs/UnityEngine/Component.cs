// Stand-in for Unity's UnityEngine.Component and Behaviour: the owner object, component lookup, enabled with OnEnable/OnDisable.
namespace UnityEngine
{
    public class Component : Object
    {
        internal bool awoken, on, started, killed;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        internal virtual bool IsEnabled { get { return true; } }

        internal void Refresh()
        {
            if (destroyed || killed || gameObject.isAsset)
                return;
            bool active = gameObject.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                EngineLoop.Send(this, "Awake");
                if (destroyed || killed)
                    return;
                active = gameObject.activeInHierarchy;
            }
            bool want = active && IsEnabled;
            if (want != on)
            {
                on = want;
                EngineLoop.Send(this, want ? "OnEnable" : "OnDisable");
            }
            if (!active)
                EngineLoop.StopCoroutines(this, c => true);
        }

        internal void Disable()
        {
            if (on)
            {
                on = false;
                EngineLoop.Send(this, "OnDisable");
            }
        }

        internal void Kill()
        {
            if (killed)
                return;
            killed = true;
            EngineLoop.Forget(this);
            if (awoken)
                EngineLoop.Send(this, "OnDestroy");
            destroyed = true;
        }

        internal void DestroyComponent()
        {
            if (this is Transform || killed)
                return;
            Disable();
            Kill();
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (awoken)
                    Refresh();
            }
        }

        internal override bool IsEnabled { get { return isEnabled; } }
    }
}
