// Stand-in for Unity, which does not run here: UI events, uGUI and TextMeshPro components. They hold
// their values and fire their events; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        protected List<Delegate> listeners = new List<Delegate>();

        /// <summary>
        /// A copy for a cloned object: listeners bound to an object (as the inspector wires them)
        /// follow it to its clone; listeners added as code, such as lambdas, are not copied.
        /// </summary>
        internal UnityEventBase Clone(Func<object, object> remap)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.listeners = listeners.Where(d => d.Target is Object)
                .Select(d => Delegate.CreateDelegate(d.GetType(), remap(d.Target), d.Method)).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke() => listeners.ToArray().Cast<UnityAction>().ToList().ForEach(call => call());
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void Invoke(T0 arg0) => listeners.ToArray().Cast<UnityAction<T0>>().ToList().ForEach(call => call(arg0));
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour { }

    public class CanvasScaler : MonoBehaviour { }

    public class GraphicRaycaster : MonoBehaviour { }

    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text) => this.text = text;
        }

        [SerializeField] int m_Value;

        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        /// <summary>A new value fires onValueChanged; setting the same value again does not.</summary>
        public int value
        {
            get => m_Value;
            set
            {
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
        public bool interactable = true;
        public UnityEvent<string> onSubmit = new UnityEvent<string>();
    }
}
