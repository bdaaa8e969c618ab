using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AnimationEngine
{
	/// <summary>
	/// Sends web requests from a coroutine on its own GameObject, made on first use.
	/// </summary>
	public class WebRequestHandler : MonoBehaviour
	{
		private static WebRequestHandler _instance;

		public static WebRequestHandler GetInstance()
		{
			if(_instance == null)
			{
				_instance = new GameObject("WebRequestHandler").AddComponent<WebRequestHandler>();
			}
			return _instance;
		}

		/// <summary>
		/// Sends a GET with the header fields and calls onComplete once the request is done, with
		/// error set on failure.
		/// </summary>
		public void SendRequest(string url, Dictionary<string, string> headers, Action<WWW> onComplete)
		{
			StartCoroutine(WaitForRequest(new WWW(url, null, headers), onComplete));
		}

		private IEnumerator WaitForRequest(WWW request, Action<WWW> onComplete)
		{
			yield return request;
			onComplete(request);
		}
	}
}
