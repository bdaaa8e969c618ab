namespace App.TextLabels
{
	/// <summary>
	/// Text label effect that keeps its text in a builder and mirrors it into a TextMesh; Create
	/// must run before any setter, since they all use the renderer and mesh it assigns.
	/// </summary>
	public class TextLabel : AnimationEngine.Effect
	{
		protected System.Text.StringBuilder textBuilder;
		protected UnityEngine.GameObject rootObject;
		protected UnityEngine.Transform rootTransform;
		protected UnityEngine.GameObject textObject;
		protected UnityEngine.TextMesh textMesh;
		protected UnityEngine.MeshRenderer meshRenderer;

		public TextLabel ()
		{
			// Capacity 10, maximum 100 characters; an append that would exceed 100 throws
			// ArgumentOutOfRangeException.
			textBuilder = new System.Text.StringBuilder (10, 100);
		}

		public string Text ()
		{
			return (textBuilder).ToString ();
		}

		public void SetText (string p)
		{
			// Empties the builder before the new text goes in, so SetText replaces rather than
			// appends.
			Audio.H.A (textBuilder);
			textBuilder.Append (p);
			RefreshText ();
		}

		public void AppendText (string p)
		{
			textBuilder.Append (p);
			RefreshText ();
		}

		public void ClearText ()
		{
			Audio.H.A (textBuilder);
			RefreshText ();
		}

		public override bool GetVisible ()
		{
			return visible;
		}

		public override void SetVisible (bool p)
		{
			visible = p;
			if (visible) {
				// Restores the stored alpha, so a hide and show cycle keeps the transparency set
				// earlier.
				ApplyAlpha (alpha);
			} else {
				ApplyAlpha (0f);
			}
		}

		public override int SortingLayerId ()
		{
			return meshRenderer.sortingLayerID;
		}

		public override void SetSortingLayerId (int p)
		{
			meshRenderer.sortingLayerID = p;
		}

		public override int SortingOrder ()
		{
			return meshRenderer.sortingOrder;
		}

		public override void SetSortingOrder (int p)
		{
			meshRenderer.sortingOrder = p;
		}

		public override int ApplySortingOrder (int p)
		{
			meshRenderer.sortingOrder = p;
			return p;
		}

		public virtual void RefreshText ()
		{
			textMesh.text = textBuilder.ToString ();
		}

		public virtual void SetPosition (UnityEngine.Vector2 p, UnityEngine.Vector2 t, bool u)
		{
			// Converts pixels to world units at 100 pixels per unit, measured from the screen's
			// top left corner.
			rootTransform.position = p / 100f - AnimationEngine.ScreenLayout.TopLeft;
			// Flips y because pixel y grows downward and world y grows upward; z is pinned to 0.
			rootTransform.position = new UnityEngine.Vector3 (rootTransform.position.x, -rootTransform.position.y, 0f);
		}

		public override UnityEngine.Vector2 PositionPx ()
		{
			// Inverse of SetPosition: world (1, -2) with TopLeft (0, 0) gives pixels (100, 200).
			UnityEngine.Vector2 result = (new UnityEngine.Vector2 (rootTransform.position.x, -rootTransform.position.y) + AnimationEngine.ScreenLayout.TopLeft) * 100f;
			return result;

		}

		public override void SetPositionPx (UnityEngine.Vector2 p)
		{
			SetPosition (p, UnityEngine.Vector2.zero, false);
		}

		public override float Rotation ()
		{
			return (this.rootTransform.eulerAngles).z;
		}

		public override void SetRotation (float p)
		{
			// Negated so positive angles turn clockwise on screen; Rotation returns eulerAngles.z
			// unnegated and in 0 to 360.
			rootTransform.eulerAngles = new UnityEngine.Vector3 (0f, 0f, -p);
		}

		public override UnityEngine.Vector2 Scale ()
		{
			return new UnityEngine.Vector2 (rootTransform.localScale.x, rootTransform.localScale.y);
		}

		public override void SetScale (UnityEngine.Vector2 p)
		{
			UnityEngine.Vector2 vector = p;
			rootTransform.localScale = vector;
		}

		public override float Alpha ()
		{
			return alpha;
		}

		public override void SetAlpha (float p)
		{
			// The alpha is always stored, but only applied while visible, so a hidden label stays
			// at zero.
			alpha = p;
			if (visible) {
				ApplyAlpha (p);
			}
		}

		private void ApplyAlpha (float p)
		{
			UnityEngine.Color color = textMesh.color;
			color.a = p;
			textMesh.color = color;
		}

		public UnityEngine.TextAlignment Alignment ()
		{
			return textMesh.alignment;
		}

		public void SetAlignment (UnityEngine.TextAlignment p)
		{
			textMesh.alignment = p;
		}

		public UnityEngine.TextAnchor Anchor ()
		{
			return textMesh.anchor;
		}

		public void SetAnchor (UnityEngine.TextAnchor p)
		{
			textMesh.anchor = p;
		}

		public virtual void Create (string p, UnityEngine.GameObject t, UnityEngine.Color u, int v, int w, UnityEngine.Vector2 x, bool z = false, float @as = 1f)
		{
			Create (p, t, u, v, w, x, UnityEngine.Vector2.zero, false, z, @as);
		}

		public virtual void Create (string p, UnityEngine.GameObject t, UnityEngine.Color u, int v, int w, UnityEngine.Vector2 x, UnityEngine.Vector2 z, bool @as, bool by = false, float cc = 1f)
		{
			// Drops references to any earlier objects and empties the builder, so a second Create
			// starts clean.
			Reset ();
			rootObject = new UnityEngine.GameObject (t.name);
			rootTransform = rootObject.transform;
			// A new root takes the text object's place under its old parent, so position, rotation
			// and scale act on the root.
			rootTransform.parent = t.transform.parent;
			textObject = t;
			textObject.transform.parent = rootTransform;
			meshRenderer = textObject.GetComponent<UnityEngine.MeshRenderer> ();
			textMesh = textObject.GetComponent<UnityEngine.TextMesh> ();
			textMesh.alignment = UnityEngine.TextAlignment.Center;
			textBuilder.Append (p);
			textMesh.text = textBuilder.ToString ();
			textMesh.color = u;
			RefreshText ();
			SetScale (UnityEngine.Vector2.one);
			base.Init (v, w, x, z, @as, by, cc);
		}

		public override void SetValue (double p)
		{
			// Visible only inside the inclusive range; the elapsed offset is measured from its
			// start.
			if (p >= startFrame && p <= endFrame) {
				SetVisible (true);
				localTime = p - startFrame;
				for (int i = 0; i < tweens.Count; i++) {
					AnimationEngine.EventBus.Instance ().Apply (this, tweens [i]);
				}
			} else {
				SetVisible (false);
			}
		}

		public override void Reset ()
		{
			rootObject = null;
			rootTransform = null;
			textObject = null;
			meshRenderer = null;
			textMesh = null;
			Audio.H.A (textBuilder);
		}

		public void SetColor (UnityEngine.Color p)
		{
			// Keeps the current alpha so a colour change cannot undo hiding or fading.
			p.a = textMesh.color.a;
			textMesh.color = p;
		}

		protected float MeasureTextWidth ()
		{
			return MeasureWidth (textMesh.font, scale.x, textBuilder.ToString ());
		}

		protected static float MeasureWidth (UnityEngine.Font p, float t, string u)
		{
			float num = 0f;
			for (int i = 0; i < u.Length; i++) {
				int num2 = 0;
				UnityEngine.CharacterInfo characterInfo;
				// Characters the font has no info for add zero width.
				if (p.GetCharacterInfo (u [i], out characterInfo)) {
					num2 = characterInfo.glyphWidth;
				}
				num += (float)num2;
			}
			// Sum of glyph widths times the scale factor, e.g. glyphs 10 and 12 at 0.5 give 11.
			return num * t;
		}
	}
}
