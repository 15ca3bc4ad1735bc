/*
 * Loads images stored as TextAssets in Resources without blocking. LoadTextureFromTextAsset is
 * queued as the finish action of a Resources.LoadAsync request. Update polls the queue each frame,
 * runs finished requests in list order and drops them, so the decoded Texture2D reaches the caller
 * through setTexture on the main thread (null when no such TextAsset is in Resources).
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace CustomTools
{
	public class ImageLoader : MonoSingleton<ImageLoader>
	{
		class LoadingRequest
		{
			public ResourceRequest request;
			private Action<UnityEngine.Object> onEnd;

			public LoadingRequest(ResourceRequest request, Action<UnityEngine.Object> onEnd)
			{
				this.request = request;
				this.onEnd = onEnd;
			}

			public void OnEnd()
			{
				if(onEnd != null)
                {
					onEnd(request.asset);
				}
			}
		}

		private byte[] _buffer;

		private List<LoadingRequest> _requests = new List<LoadingRequest>();

		public void LoadAsyncTexture(string textAsset, Action<Texture2D> setTexture)
        {
			var request = Resources.LoadAsync<TextAsset>(textAsset);
			Action<UnityEngine.Object> onEnd = (o) => { LoadTextureFromTextAsset((TextAsset)o, setTexture); };
			AddRequest(request, onEnd);
		}

		private void LoadTextureFromTextAsset(TextAsset asset, Action<Texture2D> setTexture)
        {
			if (asset == null)
			{
				setTexture(null);
				return;
			}
			Texture2D tex = new Texture2D(1, 1, TextureFormat.RGB24, false, true);
			// LoadImage resizes the 1x1 placeholder to the image's own size. The TextAsset is then
			// unloaded, since only the texture is kept.
			tex.LoadImage(asset.bytes, false);
			Resources.UnloadAsset(asset);

			setTexture(tex);
		}

		private void AddRequest(ResourceRequest request, Action<UnityEngine.Object> onEnd)
        {
			_requests.Add(new LoadingRequest(request, onEnd));
        }
		
		public Sprite CreateSprite(Texture2D t)
		{
			return Sprite.Create(t, new Rect(0f, 0f, t.width, t.height), new Vector2(.5f, .5f), 100f);
		}

        void Update()
        {
            for(int i = 0; i < _requests.Count; i++)
            {
				if(_requests[i].request.isDone)
                {
					_requests[i].OnEnd();
					_requests.RemoveAt(i);
					// Stepping back stops the next request, which RemoveAt shifted into slot i,
					// from being skipped.
					i--;
				}
            }
        }
    }
}
