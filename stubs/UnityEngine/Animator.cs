// Stand-in for Unity's UnityEngine.Animator: keeps the triggers set (no state machine; a set trigger reads true; per instance, not copied by Instantiate).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        static readonly ConditionalWeakTable<Animator, HashSet<int>> triggers = new ConditionalWeakTable<Animator, HashSet<int>>();

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name)
                    hash = (hash ^ c) * 16777619;
                return hash;
            }
        }

        public void SetTrigger(int id)
        {
            triggers.GetOrCreateValue(this).Add(id);
        }

        public bool GetBool(int id)
        {
            return triggers.GetOrCreateValue(this).Contains(id);
        }

        public bool GetBool(string name)
        {
            return GetBool(StringToHash(name));
        }
    }
}
