/*
 * Stand-in for Unity's UI (UnityEngine.UI) and its events (UnityEngine.Events): the widgets keep
 * the state src/ sets, and their events are the ones the start program wires, as the Inspector does.
 */
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T>(T arg);

    public class UnityEvent
    {
        private readonly List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { _calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in _calls.ToArray()) call(); }
    }

    public class UnityEvent<T>
    {
        private readonly List<UnityAction<T>> _calls = new List<UnityAction<T>>();

        public void AddListener(UnityAction<T> call) { _calls.Add(call); }
        public void Invoke(T arg) { foreach (UnityAction<T> call in _calls.ToArray()) call(arg); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;

        public override string Describe() { return "color " + color + (sprite != null ? " sprite " + sprite.name : ""); }
    }

    public class Text : Behaviour
    {
        public string text = "";

        public override string Describe() { return "text \"" + text + "\""; }
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// A plain field: neither clamped to a range nor raising an event, unlike Unity's Slider.
        /// </summary>
        public float value;

        public override string Describe() { return "value " + value; }
    }

    public class Button : Behaviour
    {
        /// <summary>The button that Select marked last.</summary>
        public static Button selected;

        [System.NonSerialized] public UnityEvent onClick = new UnityEvent();

        public void Select() { selected = this; }

        public override string Describe() { return selected == this ? "selected" : null; }
    }

    public class Toggle : Behaviour
    {
        /// <summary>
        /// Setting this does not raise onValueChanged, unlike Unity's Toggle, whose isOn setter
        /// raises it.
        /// </summary>
        public bool isOn;
        [System.NonSerialized] public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public override string Describe() { return isOn ? "on" : "off"; }
    }

    public class InputField : Behaviour
    {
        public string text = "";
        [System.NonSerialized] public UnityEvent<string> onEndEdit = new UnityEvent<string>();

        public override string Describe() { return "text \"" + text + "\""; }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;

        public override string Describe() { return enabled ? "enabled" : "disabled"; }
    }
}
