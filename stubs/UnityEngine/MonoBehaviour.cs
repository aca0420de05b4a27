// Stand-in for Unity's UnityEngine.MonoBehaviour: coroutines, Invoke, print; its messages are sent by EngineLoop.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return EngineLoop.StartCoroutine(this, EngineLoop.Call(this, methodName) as IEnumerator, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineLoop.StopCoroutines(this, c => c.root == routine);
        }

        public void StopCoroutine(string methodName)
        {
            EngineLoop.StopCoroutines(this, c => c.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.After(time, this, () => EngineLoop.Call(this, methodName));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
