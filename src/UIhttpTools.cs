using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Asks the servers of the settings, by name, for their notices over HTTP. The answer is JSON:
/// {"notices":[{"type":3,"language":"EN","title":"...","content":"..."}]}. A server that can't be
/// reached has no notices.
/// </summary>
public static class UIhttpTools
{
	public static Dictionary<string, string> serverUrl = new Dictionary<string, string>();

	private static List<Notice> m_notices = new List<Notice>();

	public static IEnumerator ServerNotice(string serverName)
	{
		m_notices.Clear();
		string url;
		if (!serverUrl.TryGetValue(serverName, out url) || string.IsNullOrEmpty(url))
		{
			yield break;
		}
		WWW request = new WWW(url);
		yield return request;
		if (!string.IsNullOrEmpty(request.error))
		{
			Debug.Log("notice request failed: " + url + " " + request.error);
			yield break;
		}
		JsonData notices = JsonMapper.ToObject(request.text)["notices"];
		for (int i = 0; i < notices.Count; i++)
		{
			Notice notice = new Notice();
			notice.type = (int)notices[i]["type"];
			notice.language = (string)notices[i]["language"];
			notice.title = (string)notices[i]["title"];
			notice.content = (string)notices[i]["content"];
			m_notices.Add(notice);
		}
	}

	/// <summary>The last asked server's notice of that type in that language (LocalizationT's language type).</summary>
	public static bool GetServerNotice(int type, string language, out Notice notice)
	{
		notice = m_notices.Find(n => n.type == type && n.language == language);
		return notice != null;
	}
}
