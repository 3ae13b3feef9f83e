// Stand-in for UnityEngine.WWW (Unity engine, legacy web request) over System.Net.Http. The request
// runs in the background from the constructor; isDone turns true when it ends. A file:// URL reads a
// local file. An asset bundle got through WWW is the data folder's bundle of the same name (see
// AssetBundle). A coroutine may yield a WWW: it waits until isDone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IEngineYield, IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();

		readonly string m_Url;
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		volatile bool m_IsDone;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
		string m_BundleName;
		AssetBundle m_AssetBundle;
		bool m_AssetBundleLoaded;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		// postData null: GET; otherwise POST of those bytes (with Unity's default form content type
		// unless the headers give one).
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			Task.Run(() => Run(postData, headers));
		}

		// An asset bundle from the local cache: here, the data folder's bundle named after the URL's
		// last segment. No network is used; it is done at once.
		WWW(string url, string bundleName)
		{
			m_Url = url;
			m_BundleName = bundleName;
		}

		static WWW FromCache(string url, string cacheKey)
		{
			WWW www = new WWW(url, AssetBundle.NameFromPath(url));
			if (AssetBundle.Exists(www.m_BundleName))
			{
				www.m_ResponseHeaders["STATUS"] = "HTTP/1.1 200 OK";
				Caching.MarkCached(url, cacheKey);
			}
			else
			{
				www.m_Error = "404 Not Found";
			}
			www.m_IsDone = true;
			return www;
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return FromCache(url, "v" + version);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
		{
			return LoadFromCacheOrDownload(url, version);
		}

		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash)
		{
			return FromCache(url, hash.ToString());
		}

		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc)
		{
			return LoadFromCacheOrDownload(url, hash);
		}

		public string url { get { return m_Url; } }
		public bool isDone { get { return m_IsDone; } }
		public float progress { get { return m_IsDone ? 1f : 0f; } }

		// Null while running and after success (HTTP 2xx); otherwise a message such as
		// "404 Not Found" or the transport error's message.
		public string error { get { return m_IsDone ? m_Error : null; } }

		public byte[] bytes { get { return m_IsDone ? m_Bytes : new byte[0]; } }

		public string text
		{
			get
			{
				if (!m_IsDone) return string.Empty;
				byte[] b = m_Bytes;
				int start = (b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF) ? 3 : 0;
				return Encoding.UTF8.GetString(b, start, b.Length - start);
			}
		}

		// The response headers, names in upper case as the legacy WWW gives them, with the status line
		// under "STATUS" (as "HTTP/1.1 200 OK"); empty while running and when no response came.
		public Dictionary<string, string> responseHeaders
		{
			get { return m_IsDone ? m_ResponseHeaders : new Dictionary<string, string>(); }
		}

		// Sizes the texture to the downloaded PNG or JPEG image; no pixels are kept.
		public void LoadImageIntoTexture(Texture2D tex)
		{
			if (tex == null || !m_IsDone) return;
			int w, h;
			if (ImageSize(m_Bytes, out w, out h))
				tex.Resize(w, h);
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (!m_IsDone || m_Error != null) return null;
				if (!m_AssetBundleLoaded)
				{
					m_AssetBundleLoaded = true;
					m_AssetBundle = AssetBundle.LoadFromDataFolder(m_BundleName ?? AssetBundle.NameFromPath(m_Url));
				}
				return m_AssetBundle;
			}
		}

		bool IEngineYield.keepWaiting { get { return !m_IsDone; } }

		public void Dispose()
		{
			if (!m_IsDone) m_Cancel.Cancel();
		}

		async Task Run(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				Uri uri;
				if (Uri.TryCreate(m_Url, UriKind.Absolute, out uri) && uri.IsFile)
				{
					m_Bytes = await File.ReadAllBytesAsync(uri.LocalPath, m_Cancel.Token);
					return;
				}

				using (var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, m_Url))
				{
					string contentType = null;
					if (headers != null)
					{
						foreach (var pair in headers)
						{
							if (string.Equals(pair.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
								contentType = pair.Value;
							else
								request.Headers.TryAddWithoutValidation(pair.Key, pair.Value);
						}
					}
					if (postData != null)
					{
						request.Content = new ByteArrayContent(postData);
						request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
					}

					using (HttpResponseMessage response = await s_Client.SendAsync(request, m_Cancel.Token))
					{
						byte[] body = await response.Content.ReadAsByteArrayAsync(m_Cancel.Token);
						var responseHeaders = new Dictionary<string, string>();
						int code = (int)response.StatusCode;
						responseHeaders["STATUS"] = string.Format("HTTP/{0}.{1} {2} {3}", response.Version.Major, response.Version.Minor, code, response.ReasonPhrase);
						foreach (var header in response.Headers)
							responseHeaders[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
						foreach (var header in response.Content.Headers)
							responseHeaders[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
						m_ResponseHeaders = responseHeaders;
						m_Bytes = body;
						if (code < 200 || code > 299)
							m_Error = code + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				m_Error = e.Message;
				m_Bytes = new byte[0];
				m_ResponseHeaders = new Dictionary<string, string>();
			}
			finally
			{
				m_IsDone = true;
			}
		}

		static bool ImageSize(byte[] data, out int width, out int height)
		{
			width = height = 0;
			// PNG: the IHDR chunk holds big-endian width and height at bytes 16..23.
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47)
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				return width > 0 && height > 0;
			}
			// JPEG: walk the segments to a start-of-frame marker.
			if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length)
				{
					if (data[i] != 0xFF) return false;
					byte marker = data[i + 1];
					int length = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = (data[i + 5] << 8) | data[i + 6];
						width = (data[i + 7] << 8) | data[i + 8];
						return width > 0 && height > 0;
					}
					i += 2 + length;
				}
			}
			return false;
		}
	}
}
