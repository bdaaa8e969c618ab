/*
 * Loads text assets and builds common Unity UI pieces. LoadJsonText reads a text asset from the
 * Resources folders. UiHelpers holds shared coroutine wait objects and three parent GameObjects
 * that are created the first time the class is touched. Its factory methods build sprite data,
 * clone window prefabs, and create Text objects and empty placeholders under a given parent. Each
 * factory parents the new object with worldPositionStays false, so the object keeps its own local
 * layout values rather than its world position.
 */
using TBGFV.DataModel;
using TBGFV_UNITY.Mono;
using UnityEngine;
using UnityEngine.UI;
using WelteLor.Serialization;
using System;
using TBGFV_UNITY.Mono.Serialized.DataModel;

namespace AnimationEngine
{
	public static class JsonResources
	{
		public static string LoadJsonText(string path)
		{
			// Resources.Load expects a path relative to a Resources folder with no file extension.
			// Replace strips every ".json" in the string, not only a trailing one.
			string resourcePath = path.Replace(".json", string.Empty);

			var textAsset = Resources.Load<TextAsset>(resourcePath);
			// A missing asset and an empty file both return an empty string, so callers cannot
			// tell the two cases apart.
			if(textAsset == null)
			{
				return string.Empty;
			}

			return textAsset.text;
		}
	}

	#region //ETCETERA

	public static class UiHelpers
	{
		//Waits
		public static WaitForEndOfFrame EndOfFrameWait = new WaitForEndOfFrame();
		/// <summary>
		/// These wait objects are shared instances, so coroutines can yield them again and again
		/// without building new ones.
		/// </summary>
		public static WaitForSeconds ShortWait = new WaitForSeconds(0.2f);

		public static WaitForSeconds OneSecondWait = new WaitForSeconds(1.0f);
		public static WaitForSeconds HalfSecondWait = new WaitForSeconds(0.5f);
		public static WaitForSeconds TwoSecondWait = new WaitForSeconds(2.0f);

		//Gameobjects
		public static GameObject InactiveParent = new GameObject("InActiveParent");
		public static GameObject ActiveParent = new GameObject("ActiveParent");
		public static GameObject StaticParent = new GameObject("StaticParent");

		/// <summary>
		/// Static field initializers run before this body, so InactiveParent already exists here.
		/// Deactivating it leaves every object parented under it inactive in the hierarchy,
		/// whatever its own active flag says.
		/// </summary>
		static UiHelpers()
		{
			InactiveParent.SetActive(false);
		}

		public static SpriteData CreateColorSprite(Color color, Material material, string id = "pixel")
		{
			// Wraps one sprite of the given color in a single-frame SpriteData. Every call uses
			// the id "pixel" unless the caller passes another one.
			return new SpriteData(id).Initialize(new Sprite[] { SpriteFactory.FromColor(color) }, material);
		}

       

        public static SpriteData CreateResourceSprite(string path, Material material, string id = "HotLoadedSprite")
        {
            // Resources.Load returns null when no sprite exists at the path. That null is put into
            // the array as it is.
            var sprite = Resources.Load<Sprite>(path);

            return new SpriteData(id).Initialize(new Sprite[] { sprite }, material);
        }

		public static RectTransform CreateBlankWindow(LoadingManager loadingManager, Transform parent, float width = 400, float height = 400)
		{
			// The returned size applies to the first child of the clone, not to the cloned root.
			var window = loadingManager.ClonePrefab(null, "BlankWindowUI");
			window.transform.SetParent(parent, false);

			// The cast uses "as", so a first child that is not a RectTransform gives null, and the
			// next line then throws.
			var content = window.transform.GetChild(0) as RectTransform;
			content.sizeDelta= new Vector2(width, height);
			return content;
		}

		public static ScrollWindowController CreateScrollWindow(LoadingManager loadingManager, Transform parent)
		{
			var window = loadingManager.ClonePrefab(null, "ScrollWindowUI");
			window.transform.SetParent(parent, false);
			// Returns null if the cloned prefab has no ScrollWindowController.
			return window.GetComponent<ScrollWindowController>();
		}


        public static Text CreateText(Transform parent, Font font, string content, Color color, int fontSize = 15, TextAnchor anchor = TextAnchor.MiddleCenter, bool bestFit = true, int minSize = 12, int maxSize = 40)
		{
			GameObject textObject = new GameObject(content);
			// The new GameObject is named after the text content. A UI Graphic such as Text
			// requires a RectTransform, so AddComponent adds one as well.
			var text = textObject.AddComponent<Text>();

			text.font = font;
			text.fontSize = fontSize;
			text.color = color;

			text.text = content;
			text.alignment = anchor;
			text.resizeTextForBestFit = bestFit;

			// The min and max sizes limit font scaling only while resizeTextForBestFit is true.
			// Otherwise fontSize is used as set.
			text.resizeTextMinSize = minSize;
			text.resizeTextMaxSize = maxSize;

			textObject.transform.SetParent(parent, false);
			return text;
		}

		public static void CreatePlaceholder(Transform parent)
		{
			GameObject placeholder = new GameObject("BlankPlaceHolder");
			// The object carries only a RectTransform, so it takes up space under the parent and
			// shows nothing.
			placeholder.AddComponent<RectTransform>();
			placeholder.transform.SetParent(parent, false);
		}

		public static RectTransform FindRectTransform(RectTransform root, Vector2 position, Vector2 size)
		{
			return null;
		}


		private static void OnReportSent(WWW request)
		{
			if (string.IsNullOrEmpty(request.error))
				return;
			Debug.LogWarning("Save Error Report to File UNIMPLEMENTED!");
		}
	}
	#endregion
}
