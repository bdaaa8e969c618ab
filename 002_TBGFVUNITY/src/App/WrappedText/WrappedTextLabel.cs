/*
 * Adds greedy word wrapping to the text label. The builder keeps the unwrapped text, and
 * RefreshText writes a line-broken copy to the mesh. Character size is derived from wrap width,
 * scale and sizeFactor, and it is recomputed whenever scale or wrap width changes.
 */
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
		/// Splits on single spaces and adds words to the current line until the next space plus
		/// word would pass wrapWidth. For example, with wrapWidth 100, space 5 and words 60 and 40,
		/// 60+5+40 = 105 starts a new line. The first word of a line is never checked, so a word
		/// wider than wrapWidth stays whole.
		/// </summary>
		public override void RefreshText ()
		{
			string[] words = (textBuilder).ToString ().Split (new char[] {
				' '
			});
			wrappedText.Clear ();
			bool lineHasText = false;
			UnityEngine.Font font = textMesh.font;
			float scaleX = Scale ().x;
			float spaceWidth = MeasureWidth (font, scaleX, " ");
			float lineWidth = 0f;

			for (int i = 0; i < words.Length; i++) {
				
				string word = words [i];
				float wordWidth = MeasureWidth (font, scaleX, word);
				if (lineHasText) {
					if (lineWidth + spaceWidth + wordWidth > wrapWidth) {
						wrappedText.Append ("\n");
						lineWidth = 0f;
					} else {
						wordWidth += spaceWidth;
						wrappedText.Append (" ");
					}
				}
				wrappedText.Append (word);
				lineWidth += wordWidth;
				lineHasText = true;
			}
			textMesh.text = wrappedText.ToString ();
		}

		private void UpdateCharacterSize ()
		{
			// lineSpacing is set to the reciprocal of characterSize. This reads textMesh, so
			// SetScale and SetWrapWidth work only after Create has assigned it.
			float characterSize = sizeFactor * (AnimationEngine.ScreenLayout.TextSizeFactor (textMesh.font, Scale ().x) * wrapWidth / Scale ().x);
			textMesh.characterSize = characterSize;
			textMesh.lineSpacing = 1f / characterSize;
		}

		public override UnityEngine.Vector2 Scale ()
		{
			return base.Scale ();
		}

		public override void SetScale (UnityEngine.Vector2 scale)
		{
			base.SetScale (scale);
			UpdateCharacterSize ();
		}

		/// <summary>
		/// The width lines wrap at.
		/// </summary>
		public int WrapWidth ()
		{
			return wrapWidth;
		}

		public void SetWrapWidth (int width)
		{
			wrapWidth = width;
			UpdateCharacterSize ();
		}

		public override void Create (string text, UnityEngine.GameObject labelObject, UnityEngine.Color color, int startFrame, int endFrame, UnityEngine.Vector2 position, bool flag = false, float speed = 1f)
		{
			Create (text, labelObject, color, startFrame, endFrame, position, UnityEngine.Vector2.zero, false, flag, speed);
		}

		public override void Create (string text, UnityEngine.GameObject labelObject, UnityEngine.Color color, int startFrame, int endFrame, UnityEngine.Vector2 position, UnityEngine.Vector2 origin, bool flip, bool flag = false, float speed = 1f)
		{
			// These are set before base.Create because it calls SetScale and RefreshText, which
			// both read them.
			wrapWidth = 500;
			sizeFactor = 1f;
			base.Create (text, labelObject, color, startFrame, endFrame, position, origin, flip, flag, speed);
		}

		/// <summary>
		/// Same inclusive frame window as the base label, so outside it the label is hidden through
		/// zero alpha.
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
	}
}
