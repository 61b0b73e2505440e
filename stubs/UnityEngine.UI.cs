// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): the state that the
// game's scripts set and the host prints; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        /// <summary>An exception in one listener is printed and the others still run.</summary>
        public void Invoke()
        {
            foreach (var l in listeners.ToArray())
                try { l(); }
                catch (System.Exception e) { System.Console.Error.WriteLine("exception in a listener: " + e); }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;
        public Color color = Color.white;
        public float fillAmount { get { return fill; } set { fill = System.Math.Clamp(value, 0, 1); } }
    }

    public class Slider : Behaviour
    {
        float v;
        public float value { get { return v; } set { v = System.Math.Clamp(value, 0, 1); } }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }
}
