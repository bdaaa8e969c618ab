// Stand-in for the Unity engine: renderers, TextMesh, GUIText, Animator, Canvas, CanvasGroup and CanvasRenderer (state only, nothing drawn).
using System.Collections.Generic;
using UnityHost;

namespace UnityEngine {
    /// <summary>sortingLayerName and sortingLayerID are kept apart (there is no layer table).</summary>
    public class Renderer : Component {
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Material material { get; set; }
    }

    public class SpriteRenderer : Renderer {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public class MeshRenderer : Renderer {
    }

    /// <summary>Adding one adds a MeshRenderer, as in Unity; the font starts as the built-in Arial placeholder.</summary>
    public class TextMesh : Component {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public TextAlignment alignment { get; set; }
        public TextAnchor anchor { get; set; }
        public Font font { get; set; } = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;

        internal override void OnAttached() {
            if (GetComponent<MeshRenderer>() == null) Engine.AddComponent(m_gameObject, typeof(MeshRenderer));
        }
    }

    public class GUIText : Behaviour {
        public string text { get; set; } = "";
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public Color color { get; set; } = Color.white;
    }

    /// <summary>Keeps bool parameters; StringToHash is FNV-1a over the UTF-16 code units.</summary>
    public class Animator : Behaviour {
        [System.NonSerialized]
        internal readonly Dictionary<int, bool> m_bools = new Dictionary<int, bool>();

        public static int StringToHash(string name) {
            uint h = 2166136261;
            foreach (char c in name) h = (h ^ c) * 16777619;
            return (int)h;
        }

        public void SetBool(int id, bool value) {
            m_bools[id] = value;
        }

        public bool GetBool(int id) {
            bool value;
            return m_bools.TryGetValue(id, out value) && value;
        }
    }

    /// <summary>A canvas with no canvas above it sits at the screen centre with the screen's size, so UI world positions are screen pixels.</summary>
    public class Canvas : Behaviour {
        internal override void OnAttached() {
            var rect = Engine.MakeRect(m_gameObject);
            for (var t = rect.m_parent; t != null; t = t.m_parent) {
                if (t.GetComponent<Canvas>() != null) return;
            }
            rect.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            rect.m_size = new Vector2(Screen.width, Screen.height);
        }
    }

    /// <summary>interactable false disables the Selectables below it; blocksRaycasts false hides its graphics from RaycastAll.</summary>
    public class CanvasGroup : Behaviour {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class CanvasRenderer : Component {
        internal float m_alpha = 1f;

        public void SetAlpha(float alpha) {
            m_alpha = alpha;
        }
    }
}
