// Stand-in for the game's servers: starts the HTTP API (HttpListener) and the TCP room server on
// 127.0.0.1 with one user's state loaded from a JSON file. Used by Program (the stand-alone
// program) and by tests in-process: Server.Start(httpPort, tcpPort, stateFile) ... Stop().
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	public sealed class Server
	{
		readonly HttpListener m_http = new HttpListener();
		readonly TcpServer m_tcp;
		readonly HttpApi m_api;

		public int HttpPort { get; }
		public int TcpPort => m_tcp.Port;
		public string HttpUrl => "http://127.0.0.1:" + HttpPort + "/";
		public State State { get; }

		/// <summary>The state file that ships beside the program.</summary>
		public static string DefaultStateFile => Path.Combine(AppContext.BaseDirectory, "state.json");

		/// <summary>Starts both servers; a port of 0 picks a free port; a null state file is the default one.</summary>
		public static Server Start(int httpPort, int tcpPort, string stateFile) => new Server(httpPort, tcpPort, stateFile);

		Server(int httpPort, int tcpPort, string stateFile)
		{
			State = new State(stateFile ?? DefaultStateFile);
			HttpPort = httpPort != 0 ? httpPort : FreePort();
			m_http.Prefixes.Add(HttpUrl);
			m_http.Prefixes.Add("http://localhost:" + HttpPort + "/");
			m_http.Start();
			m_tcp = new TcpServer(State, tcpPort);
			m_api = new HttpApi(State, this);
			new Thread(HttpLoop) { IsBackground = true, Name = "http" }.Start();
		}

		static int FreePort()
		{
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		public void Stop()
		{
			try { m_http.Stop(); m_http.Close(); } catch (Exception) { }
			m_tcp.Stop();
		}

		void HttpLoop()
		{
			while (m_http.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = m_http.GetContext(); }
				catch (Exception) { return; }
				ThreadPool.QueueUserWorkItem(_ => Answer(ctx));
			}
		}

		/// <summary>
		/// Any POST is an API call (the body is JSON whatever the content type); anything else (e.g. a
		/// GET of a patch file under asset_url) gets an empty 200: the data files ship with the client.
		/// </summary>
		void Answer(HttpListenerContext ctx)
		{
			try
			{
				string reply = "";
				if (ctx.Request.HttpMethod == "POST")
				{
					string body;
					using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
					reply = m_api.Handle(body);
				}
				byte[] bytes = Encoding.UTF8.GetBytes(reply);
				ctx.Response.StatusCode = 200;
				ctx.Response.ContentType = "application/json; charset=utf-8";
				ctx.Response.ContentLength64 = bytes.Length;
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.Close();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("http: " + e.Message);
				try { ctx.Response.Abort(); } catch (Exception) { }
			}
		}
	}
}
