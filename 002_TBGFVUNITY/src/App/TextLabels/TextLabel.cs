/*
 * Turns an existing Unity TextMesh object into an animation effect. Create puts the object under a
 * new root in the same parent and caches its renderer and mesh. Text lives in a StringBuilder, and
 * every change passes through the virtual RefreshText to the mesh. Transforms act on the root,
 * while alpha, color and sorting act on the mesh, so Create must run before those members.
 */
namespace App.TextLabels
{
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
			// Initial capacity is 10 and maximum capacity is 100, so an append that would pass 100
			// characters throws ArgumentOutOfRangeException instead of growing.
			textBuilder = new System.Text.StringBuilder (10, 100);
		}

		public string Text ()
		{
			return (textBuilder).ToString ();
		}

		public void SetText (string text)
		{
			textBuilder.Clear ();
			textBuilder.Append (text);
			RefreshText ();
		}

		public void AppendText (string text)
		{
			textBuilder.Append (text);
			RefreshText ();
		}

		public void ClearText ()
		{
			textBuilder.Clear ();
			RefreshText ();
		}

		public override bool GetVisible ()
		{
			return visible;
		}

		/// <summary>
		/// Hiding only zeroes the mesh alpha and keeps the stored alpha, so showing the label again
		/// restores its last faded value.
		/// </summary>
		public override void SetVisible (bool visible)
		{
			base.visible = visible;
			if (base.visible) {
                ApplyAlpha(alpha);
			} else {
                ApplyAlpha(0f);
			}
		}

		public override int SortingLayerId ()
		{
			return meshRenderer.sortingLayerID;
		}

		public override void SetSortingLayerId (int layer)
		{
			meshRenderer.sortingLayerID = layer;
		}

		public override int SortingOrder ()
		{
			return meshRenderer.sortingOrder;
		}

		public override void SetSortingOrder (int order)
		{
			meshRenderer.sortingOrder = order;
		}

		public override int ApplySortingOrder (int order)
		{
			meshRenderer.sortingOrder = order;
			return order;
		}

		public virtual void RefreshText ()
		{
			textMesh.text = textBuilder.ToString ();
		}

		/// <summary>
		/// Converts pixels to world units at 100 pixels per unit relative to ScreenLayout.TopLeft,
		/// then negates y. For example, pixel (200, 50) becomes (2, 0.5) minus TopLeft, with y
		/// flipped and z 0. The origin and flip arguments are ignored.
		/// </summary>
		public virtual void SetPosition (UnityEngine.Vector2 position, UnityEngine.Vector2 origin, bool flip)
		{
			rootTransform.position = position / 100f - AnimationEngine.ScreenLayout.TopLeft;
			rootTransform.position = new UnityEngine.Vector3 (rootTransform.position.x, -rootTransform.position.y, 0f);
		}

		public override UnityEngine.Vector2 PositionPx ()
		{
			UnityEngine.Vector2 result = (new UnityEngine.Vector2 (rootTransform.position.x, -rootTransform.position.y) + AnimationEngine.ScreenLayout.TopLeft) * 100f;
			return result;

		}

		public override void SetPositionPx (UnityEngine.Vector2 position)
		{
			SetPosition (position, UnityEngine.Vector2.zero, false);
		}

		public override float Rotation ()
		{
			return (this.rootTransform.eulerAngles).z;
		}

		public override void SetRotation (float degrees)
		{
			rootTransform.eulerAngles = new UnityEngine.Vector3 (0f, 0f, -degrees);
		}

		public override UnityEngine.Vector2 Scale ()
		{
			return new UnityEngine.Vector2 (rootTransform.localScale.x, rootTransform.localScale.y);
		}

		public override void SetScale (UnityEngine.Vector2 scale)
		{
			UnityEngine.Vector2 vector = scale;
			rootTransform.localScale = vector;
		}

		public override float Alpha ()
		{
			return alpha;
		}

		/// <summary>
		/// The value is always stored, but it reaches the mesh only while visible; otherwise
		/// SetVisible applies it later.
		/// </summary>
		public override void SetAlpha (float alpha)
		{
			base.alpha = alpha;
			if (visible) {
				ApplyAlpha (alpha);
			}
		}

		private void ApplyAlpha (float alpha)
		{
			UnityEngine.Color color = textMesh.color;
			color.a = alpha;
			textMesh.color = color;
		}

		public UnityEngine.TextAlignment Alignment ()
		{
			return textMesh.alignment;
		}

		public void SetAlignment (UnityEngine.TextAlignment alignment)
		{
			textMesh.alignment = alignment;
		}

		public UnityEngine.TextAnchor Anchor ()
		{
			return textMesh.anchor;
		}

		public void SetAnchor (UnityEngine.TextAnchor anchor)
		{
			textMesh.anchor = anchor;
		}

		public virtual void Create (string text, UnityEngine.GameObject labelObject, UnityEngine.Color color, int startFrame, int endFrame, UnityEngine.Vector2 position, bool flag = false, float speed = 1f)
		{
			Create (text, labelObject, color, startFrame, endFrame, position, UnityEngine.Vector2.zero, false, flag, speed);
		}

		/// <summary>
		/// Reset clears old references and text first, so the builder ends up holding exactly this
		/// text. The new root takes the label's name and parent, and the label becomes its child,
		/// so root transforms move the text. SetScale runs after textMesh is assigned because an
		/// override may read the mesh.
		/// </summary>
		public virtual void Create (string text, UnityEngine.GameObject labelObject, UnityEngine.Color color, int startFrame, int endFrame, UnityEngine.Vector2 position, UnityEngine.Vector2 origin, bool flip, bool flag = false, float speed = 1f)
		{
			Reset ();
			rootObject = new UnityEngine.GameObject (labelObject.name);
			rootTransform = rootObject.transform;
			rootTransform.parent = labelObject.transform.parent;
			textObject = labelObject;
			textObject.transform.parent = rootTransform;
			meshRenderer = textObject.GetComponent<UnityEngine.MeshRenderer> ();
			textMesh = textObject.GetComponent<UnityEngine.TextMesh> ();
			textMesh.alignment = UnityEngine.TextAlignment.Center;
			textBuilder.Append (text);
			textMesh.text = textBuilder.ToString ();
			textMesh.color = color;
			RefreshText ();
			SetScale (UnityEngine.Vector2.one);
			base.Init (startFrame, endFrame, position, origin, flip, flag, speed);
		}

		/// <summary>
		/// The range includes both ends. For example, frame 12 with startFrame 10 gives localTime
		/// 2, and then every tween is applied through the EventBus.
		/// </summary>
		public override void SetValue (double frame)
		{
			if (frame >= startFrame && frame <= endFrame) {
				SetVisible (true);
				localTime = frame - startFrame;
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
			textBuilder.Clear ();
		}

		/// <summary>
		/// Copies the current alpha into the new color so that fades and hiding survive a color
		/// change.
		/// </summary>
		public void SetColor (UnityEngine.Color color)
		{
			color.a = textMesh.color.a;
			textMesh.color = color;
		}

		protected float MeasureTextWidth ()
		{
			return MeasureWidth (textMesh.font, scale.x, textBuilder.ToString ());
		}

		/// <summary>
		/// Sums glyphWidth per character, counting characters the font has no info for as 0, then
		/// scales the total. For example, widths 10 and 12 at scale 2 give 44, and an empty string
		/// gives 0.
		/// </summary>
		protected static float MeasureWidth (UnityEngine.Font font, float scale, string text)
		{
			float width = 0f;
			for (int i = 0; i < text.Length; i++) {
				int glyphWidth = 0;
				UnityEngine.CharacterInfo characterInfo;
				if (font.GetCharacterInfo (text [i], out characterInfo)) {
					glyphWidth = characterInfo.glyphWidth;
				}
				width += glyphWidth;
			}
			return width * scale;
		}
	}
}
