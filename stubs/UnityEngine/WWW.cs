// Stand-in for the Unity engine's WWW: a real HTTP request (GET, or POST of a byte body) made with
// System.Net.Http. It is a CustomYieldInstruction, so `yield return www` waits until it is done; to keep
// runs repeatable, a coroutine waiting on it holds its frame until the answer (or an error) has come.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task m_task;
		byte[] m_bytes = new byte[0];
		string m_error;
		volatile bool m_done;

		public readonly string url;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, byte[] postData)
		{
			this.url = url;
			m_task = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage answer = postData == null
						? await s_client.GetAsync(url)
						: await s_client.PostAsync(url, new ByteArrayContent(postData));
					m_bytes = await answer.Content.ReadAsByteArrayAsync();
					if (!answer.IsSuccessStatusCode) m_error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
				}
				catch (Exception e)
				{
					m_error = e.InnerException != null ? e.InnerException.Message : e.Message;
				}
				finally { m_done = true; }
			});
		}

		public bool isDone { get { return m_done; } }
		public float progress { get { return m_done ? 1f : 0f; } }
		/// <summary>Null when the request succeeded.</summary>
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public string text { get { return m_done ? Encoding.UTF8.GetString(m_bytes) : ""; } }

		public override bool keepWaiting
		{
			get
			{
				if (!m_done) m_task.Wait(TimeSpan.FromSeconds(15));
				return !m_done;
			}
		}

		public void Dispose() { }
	}
}
