// Stand-in for the game engine's WWW, NetworkReachability, Screen, Resolution, SystemInfo and RuntimePlatform
// (namespace UnityEngine). WWW sends a real HTTP(S) request through one shared HttpClient (which honours the
// HTTP_PROXY and HTTPS_PROXY environment variables, and trusts the certificates SSL_CERT_FILE holds); the screen
// is a headless one.
using System;
using System.Collections;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	// Sent at once in the background: a POST of postData, or a GET without it. A reply with an error status
	// sets error to the status; a failed connection sets error to the failure and marks the network unreachable.
	public class WWW : IWaitable
	{
		static readonly HttpClient s_Client = new HttpClient();
		volatile bool m_Done;

		public string error;
		public string text;

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
				request.Content = new ByteArrayContent(postData);
			if (headers != null)
			{
				foreach (DictionaryEntry h in headers)
				{
					string key = h.Key.ToString(), value = h.Value.ToString();
					// The client counts the body's length itself.
					if (key == "Content-Length")
						continue;
					if (!request.Headers.TryAddWithoutValidation(key, value) && request.Content != null)
						request.Content.Headers.TryAddWithoutValidation(key, value);
				}
			}
			Send(request);
		}

		public bool isDone { get { return m_Done; } }

		bool IWaitable.IsDone { get { return m_Done; } }

		async void Send(HttpRequestMessage request)
		{
			try
			{
				HttpResponseMessage response = await s_Client.SendAsync(request);
				text = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				Application.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
			}
			catch (Exception e)
			{
				error = e.Message;
				Application.SetReachability(NetworkReachability.NotReachable);
			}
			m_Done = true;
		}

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		static Resolution s_Resolution = Size(1280, 720);

		public static bool fullScreen;

		public static Resolution currentResolution { get { return s_Resolution; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Resolution = Size(width, height);
			fullScreen = fullscreen;
		}

		static Resolution Size(int width, int height)
		{
			Resolution r;
			r.width = width;
			r.height = height;
			return r;
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}
}
