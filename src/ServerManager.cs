using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The server settings shipped in Resources (Configs/Server): the game version and the servers by name.
/// </summary>
public static class ServerManager
{
	private static string m_gameVersion;
	private static Dictionary<string, SyrolorGame.Server> m_servers = new Dictionary<string, SyrolorGame.Server>();

	public static IEnumerator Initialize()
	{
		JsonData settings = JsonMapper.ToObject(OMH2FileUtil.LoadResourcesFile("Configs/Server"));
		m_gameVersion = (string)settings["version"];
		m_servers.Clear();
		JsonData servers = settings["servers"];
		for (int i = 0; i < servers.Count; i++)
		{
			SyrolorGame.Server server = new SyrolorGame.Server();
			server.name = (string)servers[i]["name"];
			server.url = (string)servers[i]["url"];
			m_servers[server.name] = server;
		}
		yield break;
	}

	/// <summary>Sets server to the one so named; false, and server unchanged, when there is none.</summary>
	public static bool GetServer(string name, ref SyrolorGame.Server server)
	{
		SyrolorGame.Server found;
		if (!m_servers.TryGetValue(name, out found))
		{
			return false;
		}
		server = found;
		return true;
	}

	public static void GetGameVersion(ref string version)
	{
		version = m_gameVersion;
	}
}
