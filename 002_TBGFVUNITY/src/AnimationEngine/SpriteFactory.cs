using UnityEngine;

namespace AnimationEngine
{
	/// <summary>
	/// Builds plain sprites on child objects, for scenes that do not go through EffectFactory.
	/// </summary>
	internal static class SpriteFactory
	{
		/// <summary>
		/// A one-pixel sprite of the colour.
		/// </summary>
		internal static Sprite FromColor(Color color)
		{
			Texture2D texture = new Texture2D(1, 1);
			texture.SetPixel(0, 0, color);
			texture.Apply();
			return Sprite.Create(texture, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
		}

		/// <summary>
		/// A solid rectangle: a white pixel tinted with the colour and scaled to sizePx.
		/// </summary>
		internal static SpriteRenderer CreateRect(GameObject parent, Color color, Vector3 sizePx, string name, string sortingLayerName)
		{
			SpriteRenderer renderer = CreateRenderer(parent, name);
			renderer.sprite = FromColor(Color.white);
			renderer.color = color;
			renderer.sortingLayerName = sortingLayerName;
			renderer.transform.localScale = sizePx;
			return renderer;
		}

		/// <summary>
		/// Null when the resource is missing.
		/// </summary>
		internal static Sprite LoadSprite(string resourcePath)
		{
			return Resources.Load<Sprite>(resourcePath);
		}

		/// <summary>
		/// The flag is always true and is not used.
		/// </summary>
		internal static SpriteRenderer CreateSprite(GameObject parent, string resourcePath, string name, bool flag)
		{
			SpriteRenderer renderer = CreateRenderer(parent, name);
			renderer.sprite = LoadSprite(resourcePath);
			return renderer;
		}

		private static SpriteRenderer CreateRenderer(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			return child.AddComponent<SpriteRenderer>();
		}
	}
}
