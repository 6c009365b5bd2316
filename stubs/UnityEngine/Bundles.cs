// Stand-in for the Unity engine: a plain stand-in for downloads (WWW) and asset bundles, whose bytes are UTF-8 text listing one asset name per line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Fetches a URL in the background: file:// URLs and plain paths from disk, http and https over
	/// the network. A coroutine that yields it waits until it is done.
	/// </summary>
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient ();

		readonly Task task;
		byte[] _bytes;
		string _error;
		AssetBundle _assetBundle;

		public WWW (string url)
		{
			this.url = url;
			task = Task.Run (() => Fetch (url));
		}

		public string url { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }

		/// <summary>Null while downloading and after a success; the failure's message otherwise.</summary>
		public string error { get { return isDone ? _error : null; } }

		/// <summary>The downloaded bytes; null while downloading or after a failure.</summary>
		public byte[] bytes { get { return isDone ? _bytes : null; } }

		/// <summary>The downloaded bytes read as UTF-8; empty while downloading or after a failure.</summary>
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString (bytes); } }

		/// <summary>The downloaded bytes as a bundle, made once; null while downloading or after a failure.</summary>
		public AssetBundle assetBundle {
			get {
				if (_assetBundle == null && bytes != null)
					_assetBundle = AssetBundle.LoadFromMemory (bytes);
				return _assetBundle;
			}
		}

		async Task Fetch (string url)
		{
			try {
				Uri uri;
				if (Uri.TryCreate (url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)) {
					using (HttpResponseMessage response = await client.GetAsync (uri)) {
						if (!response.IsSuccessStatusCode) {
							_error = (int)response.StatusCode + " " + response.ReasonPhrase;
							return;
						}
						_bytes = await response.Content.ReadAsByteArrayAsync ();
					}
				} else {
					string path = uri != null && uri.IsFile ? uri.LocalPath : url;
					_bytes = File.ReadAllBytes (path);
				}
			} catch (Exception e) {
				_bytes = null;
				_error = e.Message;
			}
		}
	}

	/// <summary>
	/// Holds the list of asset names it was made from. A listed asset is taken from Resources, where
	/// the host registers it.
	/// </summary>
	public class AssetBundle : Object
	{
		readonly List<string> assetNames = new List<string> ();
		bool unloaded;

		/// <summary>Reads the bytes as UTF-8 text with one asset name per line; blank lines are skipped.</summary>
		public static AssetBundle LoadFromMemory (byte[] binary)
		{
			var bundle = new AssetBundle ();
			foreach (string line in Encoding.UTF8.GetString (binary).Split ('\n')) {
				string name = line.Trim ();
				if (name.Length > 0) bundle.assetNames.Add (name);
			}
			return bundle;
		}

		/// <summary>Resources.Load of the name when this bundle lists it and is still loaded; else null.</summary>
		public T LoadAsset<T> (string name) where T : Object
		{
			if (unloaded || !assetNames.Contains (name)) return null;
			return Resources.Load<T> (name);
		}

		public Object LoadAsset (string name)
		{
			if (unloaded || !assetNames.Contains (name)) return null;
			return Resources.Load (name);
		}

		/// <summary>
		/// Releases the bundle; later loads give null. Assets already loaded are left as they are,
		/// since they belong to Resources.
		/// </summary>
		public void Unload (bool unloadAllLoadedObjects)
		{
			unloaded = true;
		}
	}
}
