// Stand-in for the Unity engine: UnityEngine.UI controls (Graphic, Text, Image, RawImage, Selectable, Button, Toggle, Scrollbar, Dropdown, VerticalLayoutGroup).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityHost;

namespace UnityEngine.UI {
    /// <summary>Adding a graphic makes the transform a RectTransform and adds a CanvasRenderer, as in Unity.</summary>
    public abstract class Graphic : UIBehaviour {
        public Color color { get; set; } = Color.white;

        public RectTransform rectTransform {
            get { return transform as RectTransform; }
        }

        internal override void OnAttached() {
            Engine.MakeRect(m_gameObject);
            if (GetComponent<CanvasRenderer>() == null) Engine.AddComponent(m_gameObject, typeof(CanvasRenderer));
        }
    }

    public class Text : Graphic {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
    }

    public class Image : Graphic {
    }

    public class RawImage : Graphic {
    }

    /// <summary>Usable for navigation and submit when enabled, active, interactable and under no CanvasGroup with interactable false.</summary>
    public class Selectable : UIBehaviour {
        public bool interactable { get; set; } = true;

        internal bool Usable() {
            return !m_destroyed && m_enabled && interactable && m_gameObject.activeInHierarchy && Engine.GroupsAllow(m_gameObject, false);
        }

        internal override void OnAttached() {
            Engine.MakeRect(m_gameObject);
        }
    }

    /// <summary>Submit (the system player's action 2) while selected invokes onClick.</summary>
    public class Button : Selectable {
        public UnityEvent onClick { get; set; } = new UnityEvent();
    }

    /// <summary>Submit while selected flips isOn; a change fires onValueChanged.</summary>
    public class Toggle : Selectable {
        bool m_isOn;

        public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();

        public bool isOn {
            get { return m_isOn; }
            set {
                if (m_isOn == value) return;
                m_isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>value is clamped to 0..1; left/right while selected move it by 0.1; a change fires onValueChanged.</summary>
    public class Scrollbar : Selectable {
        float m_value;

        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        public float value {
            get { return m_value; }
            set {
                value = Mathf.Clamp01(value);
                if (m_value == value) return;
                m_value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>value is clamped to the options; left/right while selected move it by one; a change fires onValueChanged.</summary>
    public class Dropdown : Selectable {
        int m_value;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public UnityEvent<int> onValueChanged { get; set; } = new UnityEvent<int>();

        public int value {
            get { return m_value; }
            set {
                value = Math.Max(0, Math.Min(value, options.Count - 1));
                if (m_value == value) return;
                m_value = value;
                onValueChanged.Invoke(value);
            }
        }

        public void AddOptions(List<string> options) {
            foreach (var text in options) this.options.Add(new OptionData(text));
        }

        public class OptionData {
            public OptionData() {
            }

            public OptionData(string text) {
                this.text = text;
            }

            public string text { get; set; }
        }
    }

    /// <summary>Keeps no layout: children keep the positions they are given.</summary>
    public class VerticalLayoutGroup : UIBehaviour {
        internal override void OnAttached() {
            Engine.MakeRect(m_gameObject);
        }
    }
}
