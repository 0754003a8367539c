// Stand-in for the account service that SyrolorIDManager talks to (TAConfig's server_account_url): an
// HTTP POST whose body is a JSON request wrapped with XXTEA under TAConfig's server_account_key, answered
// with a JSON object wrapped the same way. Plain in-memory state: accounts (tid) by platform and platform
// id, each tid's last token and short int id; email accounts only where a caller has put them in `emails`.
//   6001 create  {platform, platformId[, intId]}        -> {tid[, intId]}       errors 103 (no platform or id), 104 (id already has a tid)
//   6002 bind    {platform, platformId, tid}            -> {tid}                errors 103, 104, 105 (no such tid)
//   6003 info    {platform, platformId[, password]}     -> {tid, validToken[, intId]}  errors 103, 105 (id has no tid),
//                                                                                      106 (no such email), 107 (wrong password)
//   6004 short   {tid}                                  -> {intId}              error 105
//   6005 check   {tid, validToken}                      -> {valid: 1 or 0}
using System;
using System.Collections.Generic;
using System.IO;
using SyrolorGame.JSON;
using System.Net;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>The account service, at POST /account.</summary>
		public readonly AccountService account = new AccountService();

		partial void OnHttp(HttpListenerContext context, ref bool handled)
		{
			handled = account.TryAnswer(context) || iap.TryAnswer(context, this);
		}
	}

	public class AccountService
	{
		public const string Path = "/account";
		public const int ErrorParams = 103, ErrorBound = 104, ErrorNoTid = 105, ErrorNoEmail = 106, ErrorPassword = 107;

		/// <summary>The key both ends wrap with: the game's own setting.</summary>
		public string key = TAConfig.Instance.server_account_key;
		/// <summary>Email accounts: address to password.</summary>
		public readonly Dictionary<string, string> emails = new Dictionary<string, string>();

		readonly object m_sync = new object();
		readonly Dictionary<string, string> m_tidByPlatformId = new Dictionary<string, string>();
		readonly Dictionary<string, string> m_tokens = new Dictionary<string, string>();
		readonly Dictionary<string, int> m_intIds = new Dictionary<string, int>();

		/// <summary>Answers a POST to /account; false for any other request, which it leaves alone.</summary>
		public bool TryAnswer(HttpListenerContext context)
		{
			if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath.TrimEnd('/') != Path) return false;
			var body = new MemoryStream();
			context.Request.InputStream.CopyTo(body);
			byte[] answer = Answer(body.ToArray());
			if (answer == null)
			{
				context.Response.StatusCode = 400;
				context.Response.Close();
				return true;
			}
			context.Response.ContentType = "application/octet-stream";
			context.Response.Close(answer, false);
			return true;
		}

		/// <summary>One wrapped request to its wrapped answer; null when the body is not wrapped with the key.</summary>
		public byte[] Answer(byte[] body)
		{
			JSONObject request = JSONObject.Parse(XXTEA.Decrypt(body, key));
			if (request == null) return null;
			JSONObject answer;
			lock (m_sync) answer = Answer(request);
			return XXTEA.Encrypt(answer.ToString(), key);
		}

		JSONObject Answer(JSONObject request)
		{
			string platform = request.GetString("platform"), platformId = request.GetString("platformId"), tid = request.GetString("tid");
			bool withIntId = request.GetString("intId") == "true";
			string account = platform + "/" + platformId;
			switch ((int)request.GetNumber("msgType"))
			{
				case 6001:
					if (platform == "" || platformId == "") return Error(ErrorParams);
					if (m_tidByPlatformId.ContainsKey(account)) return Error(ErrorBound);
					tid = Guid.NewGuid().ToString("N");
					m_tidByPlatformId[account] = tid;
					m_intIds[tid] = 100001 + m_intIds.Count;
					return Tid(tid, null, withIntId);
				case 6002:
					if (platform == "" || platformId == "" || tid == "") return Error(ErrorParams);
					if (!m_intIds.ContainsKey(tid)) return Error(ErrorNoTid);
					if (m_tidByPlatformId.ContainsKey(account)) return Error(ErrorBound);
					m_tidByPlatformId[account] = tid;
					return Tid(tid, null, false);
				case 6003:
					if (platform == "" || platformId == "") return Error(ErrorParams);
					if (platform == "email")
					{
						string password;
						if (!emails.TryGetValue(platformId, out password)) return Error(ErrorNoEmail);
						if (password != request.GetString("password")) return Error(ErrorPassword);
					}
					if (!m_tidByPlatformId.TryGetValue(account, out tid)) return Error(ErrorNoTid);
					m_tokens[tid] = Guid.NewGuid().ToString("N");
					return Tid(tid, m_tokens[tid], withIntId);
				case 6004:
					if (!m_intIds.ContainsKey(tid)) return Error(ErrorNoTid);
					var shortId = new JSONObject();
					shortId.Add("intId", m_intIds[tid]);
					return shortId;
				case 6005:
					string token;
					var check = new JSONObject();
					check.Add("valid", m_tokens.TryGetValue(tid, out token) && token == request.GetString("validToken") ? 1 : 0);
					return check;
				default:
					return Error(ErrorParams);
			}
		}

		JSONObject Tid(string tid, string token, bool withIntId)
		{
			var json = new JSONObject();
			json.Add("tid", tid);
			if (token != null) json.Add("validToken", token);
			if (withIntId) json.Add("intId", m_intIds[tid]);
			return json;
		}

		static JSONObject Error(int code)
		{
			var json = new JSONObject();
			json.Add("error", code);
			return json;
		}
	}
}
