// Stand-in for the web server that publishes the update document (SYROVOUpdate as JSON) at
// LiteralResourcesLoader.UpdateCheckUrl; used by the tests in place of that server.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace DravoTo.Stubs
{
	/// <summary>
	/// Answers every GET on http://127.0.0.1:{port}/ with the current text of the given JSON file,
	/// until Stop.
	/// </summary>
	public class UpdateServerStandIn : IDisposable
	{
		private readonly HttpListener listener = new HttpListener();
		private readonly string documentPath;

		/// <summary>
		/// The address to put in UpdateCheckUrl.
		/// </summary>
		public string Url { get; }

		public UpdateServerStandIn(int port, string documentPath)
		{
			this.documentPath = documentPath;
			this.Url = string.Format("http://127.0.0.1:{0}/", port);
			this.listener.Prefixes.Add(this.Url);
			this.listener.Start();
			Task.Run(() => this.Serve());
		}

		private void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = this.listener.GetContext();
				}
				catch (Exception) when (!this.listener.IsListening)
				{
					// Stop ends the wait with an exception.
					return;
				}
				byte[] body = Encoding.UTF8.GetBytes(File.ReadAllText(this.documentPath));
				context.Response.ContentType = "application/json; charset=utf-8";
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		/// <summary>
		/// Stops listening: later requests find no server at the address.
		/// </summary>
		public void Stop()
		{
			if (this.listener.IsListening)
			{
				this.listener.Stop();
			}
		}

		public void Dispose()
		{
			this.Stop();
			this.listener.Close();
		}
	}
}
