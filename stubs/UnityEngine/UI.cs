// Stand-in for the Unity engine (not the engine): the UI components and events the scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        // A listener whose target is a destroyed object is skipped, as the engine's events do.
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                if (!(call.Target is Object target) || target)
                    call();
        }
    }
}

namespace UnityEngine.UI
{
    public class UIBehaviour : Behaviour
    {
        public bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class Button : UIBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Text : UIBehaviour
    {
        public string text = "";
    }

    public class Image : UIBehaviour
    {
        public Sprite sprite;
    }

    public class Dropdown : UIBehaviour
    {
        private int selected;

        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        public class OptionDataList
        {
            public List<OptionData> options = new List<OptionData>();
        }

        public List<OptionData> options = new List<OptionData>();
        public Text itemText;
        public bool IsExpanded { get; private set; }

        // Kept within the options.
        public int value
        {
            get { return selected; }
            // Setting it raises no event, unlike Unity's Dropdown, which invokes onValueChanged
            // when the value changes and refreshes its caption.
            set { selected = Math.Clamp(value, 0, Math.Max(0, options.Count - 1)); }
        }

        public void ClearOptions()
        {
            options.Clear();
            value = 0;
        }

        public void AddOptions(List<string> texts)
        {
            foreach (string text in texts)
                options.Add(new OptionData(text));
        }

        public void Show()
        {
            IsExpanded = true;
        }

        public void Hide()
        {
            IsExpanded = false;
        }
    }
}
