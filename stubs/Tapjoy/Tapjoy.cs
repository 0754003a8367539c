// Stand-in for the Tapjoy Unity SDK (namespace TapjoyUnity: Tapjoy, TJPlacement, TJActionRequest) and
// the OpenClik plugin, as TapjoyControl calls them. Plain: the SDK connects by itself (when the device
// has a network) one frame after the game first listens for the connect; placements can be requested
// (the request succeeds); no ad content is ever ready unless a test's own call sets it
// (TJPlacement.SetContentAvailable), and a shown video completes only when a test calls
// TJPlacement.CompleteVideo. Every callback arrives on a later frame, through a hidden "TapjoyUnity"
// object, as the SDK's do.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public delegate void OnConnectSuccessHandler();

		static OnConnectSuccessHandler s_onConnectSuccess;

		/// <summary>The first listener of a run starts the SDK, which connects on the next frame.</summary>
		public static event OnConnectSuccessHandler OnConnectSuccess {
			add { TapjoyComponent.Ensure(); s_onConnectSuccess += value; }
			remove { s_onConnectSuccess -= value; }
		}

		public static bool IsConnected { get { return TapjoyComponent.Current != null && TapjoyComponent.Current.connected; } }

		/// <summary>Connects on the next frame (and fires OnConnectSuccess) unless already connected or the
		/// device has no network.</summary>
		public static void Connect()
		{
			TapjoyComponent component = TapjoyComponent.Ensure();
			if (component.connected || Application.internetReachability == NetworkReachability.NotReachable) return;
			component.connected = true;
			TapjoyComponent.Post(() => { if (s_onConnectSuccess != null) s_onConnectSuccess(); });
		}

		// A new run of the game (a new world) starts the SDK afresh: listeners of the last run are dropped.
		internal static void Reset()
		{
			s_onConnectSuccess = null;
			TJPlacement.Reset();
		}
	}

	/// <summary>The SDK's action request (a reward or purchase asked for by placement content).</summary>
	public class TJActionRequest
	{
		public string requestId;
		public string token;
	}

	public class TJPlacement
	{
		public delegate void OnRequestSuccessHandler(TJPlacement placement);
		public delegate void OnRequestFailureHandler(TJPlacement placement, string error);
		public delegate void OnContentReadyHandler(TJPlacement placement);
		public delegate void OnContentShowHandler(TJPlacement placement);
		public delegate void OnContentDismissHandler(TJPlacement placement);
		public delegate void OnRewardRequestHandler(TJPlacement placement, TJActionRequest request, string itemId, int quantity);
		public delegate void OnVideoStartHandler(TJPlacement placement);
		public delegate void OnVideoErrorHandler(TJPlacement placement, string message);
		public delegate void OnVideoCompleteHandler(TJPlacement placement);

		public static event OnRequestSuccessHandler OnRequestSuccess;
		public static event OnRequestFailureHandler OnRequestFailure;
		public static event OnContentReadyHandler OnContentReady;
		public static event OnContentShowHandler OnContentShow;
		public static event OnContentDismissHandler OnContentDismiss;
		public static event OnRewardRequestHandler OnRewardRequest;
		public static event OnVideoStartHandler OnVideoStart;
		public static event OnVideoErrorHandler OnVideoError;
		public static event OnVideoCompleteHandler OnVideoComplete;

		static readonly List<TJPlacement> s_placements = new List<TJPlacement>();
		static readonly HashSet<string> s_available = new HashSet<string>();

		readonly string m_name;
		bool m_requested;
		bool m_contentReady;
		bool m_showing;

		TJPlacement(string name) { m_name = name; }

		public static TJPlacement CreatePlacement(string placementName)
		{
			var placement = new TJPlacement(placementName);
			s_placements.Add(placement);
			return placement;
		}

		public string GetName() { return m_name; }

		public bool IsContentReady() { return m_contentReady; }

		public bool IsContentAvailable() { return m_contentReady; }

		/// <summary>Without a connection the request fails; else it succeeds, and the content is ready only
		/// when a test made it available.</summary>
		public void RequestContent()
		{
			TapjoyComponent.Post(() => {
				if (!Tapjoy.IsConnected) {
					if (OnRequestFailure != null) OnRequestFailure(this, "SDK not connected");
					return;
				}
				m_requested = true;
				if (OnRequestSuccess != null) OnRequestSuccess(this);
				if (s_available.Contains(m_name)) MakeReady();
			});
		}

		/// <summary>Shows ready content: fires OnContentShow and OnVideoStart; the content is used up.</summary>
		public void ShowContent()
		{
			if (!m_contentReady) return;
			m_contentReady = false;
			m_requested = false;
			m_showing = true;
			TapjoyComponent.Post(() => {
				if (OnContentShow != null) OnContentShow(this);
				if (OnVideoStart != null) OnVideoStart(this);
			});
		}

		void MakeReady()
		{
			if (m_contentReady) return;
			m_contentReady = true;
			if (OnContentReady != null) OnContentReady(this);
		}

		/// <summary>For tests: placements of that name get content (requested ones now, others when
		/// requested), or no more when available is false.</summary>
		public static void SetContentAvailable(string placementName, bool available)
		{
			if (!available) { s_available.Remove(placementName); return; }
			s_available.Add(placementName);
			foreach (TJPlacement p in s_placements.ToArray())
				if (p.m_name == placementName && p.m_requested) TapjoyComponent.Post(p.MakeReady);
		}

		/// <summary>For tests: the video shown by placements of that name is watched to the end:
		/// OnVideoComplete, then OnContentDismiss.</summary>
		public static void CompleteVideo(string placementName)
		{
			foreach (TJPlacement p in s_placements.ToArray()) {
				if (p.m_name != placementName || !p.m_showing) continue;
				p.m_showing = false;
				TapjoyComponent.Post(() => {
					if (OnVideoComplete != null) OnVideoComplete(p);
					if (OnContentDismiss != null) OnContentDismiss(p);
				});
			}
		}

		internal static void Reset()
		{
			OnRequestSuccess = null; OnRequestFailure = null; OnContentReady = null; OnContentShow = null;
			OnContentDismiss = null; OnRewardRequest = null; OnVideoStart = null; OnVideoError = null; OnVideoComplete = null;
			s_placements.Clear();
		}
	}

	/// <summary>The SDK's object in the game: connects at its Start and delivers callbacks in Update.</summary>
	public class TapjoyComponent : MonoBehaviour
	{
		internal static TapjoyComponent Current {
			get {
				GameObject go = GameObject.Find("TapjoyUnity");
				return go == null ? null : go.GetComponent<TapjoyComponent>();
			}
		}

		internal bool connected;
		readonly Queue<Action> m_pending = new Queue<Action>();

		internal static TapjoyComponent Ensure()
		{
			TapjoyComponent component = Current;
			if (component != null) return component;
			Tapjoy.Reset();
			var go = new GameObject("TapjoyUnity");
			DontDestroyOnLoad(go);
			return go.AddComponent<TapjoyComponent>();
		}

		internal static void Post(Action callback) { Ensure().m_pending.Enqueue(callback); }

		void Start() { Tapjoy.Connect(); }

		void Update()
		{
			int count = m_pending.Count;
			for (int i = 0; i < count; i++) m_pending.Dequeue()();
		}
	}
}

/// <summary>Stand-in for the OpenClik plugin: it only records that it was initialized.</summary>
public static class OpenClikPlugin
{
	public static string appId;

	public static void Initialize(string openClikAppId) { appId = openClikAppId; }
}
