using TBGFV_UNITY.Mono.Serialized.DataModel;
using UnityEngine;

namespace AnimationEngine
{
	/// <summary>
	/// A GameObject with a SpriteRenderer showing one frame of a SpriteData. Positions are in
	/// pixels (1920x1080, top left origin, y down); the facing is kept as a negative x scale.
	/// </summary>
	public class PortraitController
	{
		protected GameObject gameObject;
		protected SpriteRenderer renderer;
		protected SpriteData data;
		private bool flipped;
		private Vector2 dimensions = Vector2.one;

		/// <summary>
		/// Mirrors a layout offset authored for the left side: only x is negated.
		/// </summary>
		internal static Vector2 Mirror(Vector2 v, bool mirrored)
		{
			return mirrored ? new Vector2(-v.x, v.y) : v;
		}

		internal static Vector2 MirroredOffset(Vector2 position, Vector2 origin, bool mirrored)
		{
			return Mirror(position - origin, mirrored);
		}

		internal void Init(Transform parent, SpriteData sprite, Vector2 position, Vector2 origin, bool mirrored)
		{
			Init(parent, sprite);
			SetPosition(MirroredOffset(position, origin, mirrored));
		}

		/// <summary>
		/// The object is made once and kept through pooling. A null SpriteData shows no sprite.
		/// </summary>
		internal void Init(Transform parent, SpriteData sprite)
		{
			if (gameObject == null)
			{
				gameObject = new GameObject(sprite != null ? sprite.Name : "sprite");
				renderer = gameObject.AddComponent<SpriteRenderer>();
			}
			gameObject.transform.SetParent(parent, false);
			gameObject.SetActive(true);
			data = sprite;
			SetSprite(0);
		}

		internal void SetMaterial(Material material)
		{
			renderer.material = material;
		}

		/// <summary>
		/// Hides the sprite and restores the defaults before it is pooled.
		/// </summary>
		internal void ResetForPool()
		{
			data = null;
			renderer.sprite = null;
			renderer.color = Color.white;
			renderer.sortingLayerID = 0;
			renderer.sortingOrder = 0;
			flipped = false;
			SetDimensions(Vector2.one);
			SetRotation(0f);
			gameObject.SetActive(false);
		}

		internal virtual EffectKind GetKind()
		{
			return EffectKind.Sprite2;
		}

		public void SetSprite(int frame)
		{
			renderer.sprite = data != null && frame < data.Sprites.Length ? data.Sprites[frame] : null;
		}

		/// <summary>
		/// A dialogue reaction is the face frame to show.
		/// </summary>
		public void SetReaction(int reaction)
		{
			SetSprite(reaction);
		}

		public void FlipX(bool flipped)
		{
			this.flipped = flipped;
			SetDimensions(dimensions);
		}

		public void SetDimensions(Vector2 scale)
		{
			dimensions = scale;
			gameObject.transform.localScale = new Vector3(flipped ? -scale.x : scale.x, scale.y, 1f);
		}

		public void SetPosition(Vector2 position)
		{
			Vector2 world = position / 100f - ScreenLayout.TopLeft;
			gameObject.transform.position = new Vector3(world.x, -world.y, 0f);
		}

		/// <summary>
		/// Positive degrees turn clockwise on screen.
		/// </summary>
		public void SetRotation(float degrees)
		{
			gameObject.transform.eulerAngles = new Vector3(0f, 0f, -degrees);
		}

		public void SetAlpha(float alpha)
		{
			SpriteFader.SetAlpha(renderer, alpha);
		}

		public void SetSortingLayer(int layer)
		{
			renderer.sortingLayerID = layer;
		}

		public void SetSortingOrder(int order)
		{
			renderer.sortingOrder = order;
		}

		public void SetParent(Transform parent)
		{
			gameObject.transform.SetParent(parent);
		}
	}
}
