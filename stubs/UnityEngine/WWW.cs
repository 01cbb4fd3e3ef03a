// Stand-in for Unity's WWW and WWWForm: a real HTTP request (a POST of the url-encoded form, or a
// GET), finished before the coroutine that yields it resumes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); } }
		public override string ToString() { return Encoding.UTF8.GetString(data); }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public override bool keepWaiting { get { return false; } }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
		/// <summary>
		/// The texture is an empty one named after the url and is never built from the downloaded
		/// bytes, unlike Unity's WWW, which decodes the image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D { name = url }; } }

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			try
			{
				var request = (HttpWebRequest)WebRequest.Create(url);
				request.Timeout = 30000;
				if (postData != null)
				{
					request.Method = "POST";
					request.ContentType = "application/x-www-form-urlencoded";
					using (Stream s = request.GetRequestStream()) s.Write(postData, 0, postData.Length);
				}
				using (var response = (HttpWebResponse)request.GetResponse())
				using (var ms = new MemoryStream())
				{
					response.GetResponseStream().CopyTo(ms);
					bytes = ms.ToArray();
				}
			}
			catch (WebException e)
			{
				error = e.Message;
				if (e.Response != null)
					using (var ms = new MemoryStream()) { e.Response.GetResponseStream().CopyTo(ms); bytes = ms.ToArray(); }
			}
			catch (Exception e) { error = e.Message; }
		}

		public void Dispose() { }
	}
}
