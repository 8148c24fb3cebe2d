using System.Collections;
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;

namespace App.Core.ImageManager
{
	/// <summary>
	/// Loads an image from an address or file path in the background: Load puts an "ImageLoader"
	/// object under the parent, which gets a "WebImage" sprite child once the image is read.
	/// </summary>
	public class WebImageLoader : MonoBehaviour
	{
		private string _url;

		public static void Load(GameObject parent, string url)
		{
			GameObject loader = new GameObject("ImageLoader");
			GOManager.SetParent(parent, loader);
			loader.AddComponent<WebImageLoader>()._url = url;
		}

		private void Start()
		{
			StartCoroutine(LoadImage());
		}

		private IEnumerator LoadImage()
		{
			WWW www = new WWW(_url);
			yield return www;

			if (!string.IsNullOrEmpty(www.error))
			{
				yield break;
			}

			Texture texture = www.texture;
			GameObject image = tk2dSprite.CreateFromTexture(texture, tk2dSpriteCollectionSize.ForTk2dCamera(), new Rect(0, 0, texture.width, texture.height), Vector2.zero);
			image.name = "WebImage";
			GOManager.SetParent(gameObject, image);
		}
	}
}
