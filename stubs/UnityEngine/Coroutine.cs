// Stand-in for Unity's coroutine types: Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        internal bool done;
        internal object wait;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        int waitFrame;
        double resume;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            this.owner = owner;
            this.root = root;
            this.methodName = methodName;
            stack.Push(root);
        }

        internal void Tick(bool endOfFrame, bool start = false)
        {
            try
            {
                if (!done && (start || (endOfFrame ? wait is WaitForEndOfFrame : Ready())))
                    Run();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                done = true;
            }
        }

        bool Ready()
        {
            if (wait is WaitForEndOfFrame)
                return false;
            if (wait is Coroutine)
                return ((Coroutine)wait).done;
            if (EngineLoop.frame <= waitFrame)
                return false;
            if (wait is WaitForSeconds)
                return EngineLoop.Now >= resume - 1e-6;
            if (wait is CustomYieldInstruction)
                return !((CustomYieldInstruction)wait).keepWaiting;
            return true;
        }

        void Run()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator)
                {
                    stack.Push((IEnumerator)top.Current);
                    continue;
                }
                wait = top.Current;
                waitFrame = EngineLoop.frame;
                if (wait is WaitForSeconds)
                    resume = EngineLoop.Now + ((WaitForSeconds)wait).seconds;
                return;
            }
        }
    }
}
