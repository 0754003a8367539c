// Stand-in for the share SDK's native share sheet (Syrolor.SyrolorSDK.NativeShare), as ShareTest calls it.
// Plain: it opens nothing; it reports what it was asked to share in the log and keeps it in `shared`.
using System.Collections.Generic;
using UnityEngine;

namespace Syrolor
{
	public static class SyrolorSDK
	{
		public static class NativeShare
		{
			/// <summary>What was shared, one line per call: "url TITLE URL CONTENT" or "image TEXT PATH".</summary>
			public static readonly List<string> shared = new List<string>();

			public static void ShareURL(string title, string url, string content, string imagePath)
			{
				Report("url " + title + " " + url + " " + content + (imagePath != null ? " " + imagePath : ""));
			}

			public static void ShareImage(string text, string imagePath)
			{
				Report("image " + text + " " + imagePath);
			}

			static void Report(string line)
			{
				shared.Add(line);
				Debug.Log("NativeShare: " + line);
			}
		}
	}
}
