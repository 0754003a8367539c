using System.Collections;

namespace SyrolorGame
{
	/// <summary>The publisher of this build, known from the application's identifier.</summary>
	public static class Publisher
	{
		public static string identifier = string.Empty;

		public static IEnumerator Initialize(string applicationIdentifier)
		{
			identifier = applicationIdentifier;
			yield break;
		}
	}

	/// <summary>One server of the server settings.</summary>
	public struct Server
	{
		public string name;
		public string url;
	}
}
