namespace App.WrappedText
{
	public class WrappedTextLabel : App.TextLabels.TextLabel
	{
		protected float sizeFactor;
		protected int wrapWidth;
		protected System.Text.StringBuilder wrappedText;

		public WrappedTextLabel ()
		{
			wrappedText = new System.Text.StringBuilder ();
		}

		/// <summary>
		/// Greedy wrap: words split on single spaces go on the current line until the next word
		/// plus a space would pass wrapWidth.
		/// </summary>
		public override void RefreshText ()
		{
			// Consecutive spaces give empty words, which still add a space width.
			string[] array = (textBuilder).ToString ().Split (new char[] {
				' '
			});
			Audio.H.A (wrappedText);
			bool flag = false;
			UnityEngine.Font font = textMesh.font;
			float p = Scale ().x;
			float num = MeasureWidth (font, p, " ");
			float num2 = 0f;

			for (int i = 0; i < array.Length; i++) {
				
				string text = array [i];
				float num3 = MeasureWidth (font, p, text);
				if (flag) {
					// A word wider than wrapWidth on its own still goes on a line by itself,
					// unbroken.
					if (num2 + num + num3 > (float)wrapWidth) {
						wrappedText.Append ("\n");
						num2 = 0f;
					} else {
						// The joining space counts toward the line width only when the word stays
						// on the line.
						num3 += num;
						wrappedText.Append (" ");
					}
				}
				wrappedText.Append (text);
				num2 += num3;
				flag = true;
			}
			textMesh.text = wrappedText.ToString ();
		}

		private void UpdateCharacterSize ()
		{
			// Scale x is both passed in and divided out.
			float num = sizeFactor * (AnimationEngine.ScreenLayout.TextSizeFactor (textMesh.font, Scale ().x) * (float)wrapWidth / Scale ().x);
			textMesh.characterSize = num;
			// Line spacing is the inverse of character size.
			textMesh.lineSpacing = 1f / num;
		}

		public override UnityEngine.Vector2 Scale ()
		{
			return base.Scale ();
		}

		public override void SetScale (UnityEngine.Vector2 p)
		{
			base.SetScale (p);
			UpdateCharacterSize ();
		}

		/// <summary>
		/// Hides the base ClearText and returns the wrap width without clearing; calls made through
		/// a TextLabel reference still clear.
		/// </summary>
		public new int ClearText ()
		{
			return wrapWidth;
		}

		public void SetWrapWidth (int p)
		{
			wrapWidth = p;
			UpdateCharacterSize ();
		}

		public override void Create (string p, UnityEngine.GameObject t, UnityEngine.Color u, int v, int w, UnityEngine.Vector2 x, bool z = false, float @as = 1f)
		{
			Create (p, t, u, v, w, x, UnityEngine.Vector2.zero, false, z, @as);
		}

		public override void Create (string p, UnityEngine.GameObject t, UnityEngine.Color u, int v, int w, UnityEngine.Vector2 x, UnityEngine.Vector2 z, bool @as, bool by = false, float cc = 1f)
		{
			// Defaults are set before base Create, because the SetScale it calls reads them to
			// size the characters.
			wrapWidth = 500;
			sizeFactor = 1f;
			base.Create (p, t, u, v, w, x, z, @as, by, cc);
		}

		public override void SetValue (double p)
		{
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
	}
}
