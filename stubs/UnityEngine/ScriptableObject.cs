// Stand-in for Unity's UnityEngine.ScriptableObject: a data asset (made by CreateInstance or registered with Resources.Register).
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T instance = (T)System.Activator.CreateInstance(typeof(T), true);
            instance.name = typeof(T).Name;
            return instance;
        }
    }
}
