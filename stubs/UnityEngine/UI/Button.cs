// Stand-in for Unity's UnityEngine.UI.Button: its onClick event (a host clicks with onClick.Invoke()).
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        static readonly ConditionalWeakTable<Button, ButtonClickedEvent> events = new ConditionalWeakTable<Button, ButtonClickedEvent>();

        public ButtonClickedEvent onClick
        {
            get { return events.GetValue(this, b => new ButtonClickedEvent()); }
        }
    }
}
