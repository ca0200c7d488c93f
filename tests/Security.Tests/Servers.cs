using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GeneXus.Security.API;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GeneXus.Security.Tests
{
	/// <summary>A program of this build, started as the README starts it, from the test output folder.</summary>
	public sealed class Server : IDisposable
	{
		readonly Process process;
		readonly StringBuilder output = new StringBuilder();

		public Server( string dll, string url, params (string Name, string Value)[] environment )
		{
			Url = url;
			ProcessStartInfo start = new ProcessStartInfo("dotnet", dll + " --urls " + url) { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true, RedirectStandardError = true };
			foreach ( (string name, string value) in environment )
				start.Environment[name] = value;
			process = Process.Start(start);
			// Lines arrive on other threads, so the buffer is locked here and in Output; standard
			// error is read but not kept.
			process.OutputDataReceived += (sender, line) => { lock ( output ) output.AppendLine(line.Data); };
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
			using HttpClient client = new HttpClient();
			// Up to 150 tries 200 ms apart, about 30 seconds; any HTTP response, whatever its
			// status, shows the server is listening.
			for ( int tries = 0; tries < 150; tries++ )
			{
				try
				{
					client.Send(new HttpRequestMessage(HttpMethod.Options, url));
					return;
				}
				catch ( HttpRequestException )
				{
					Thread.Sleep(200);
				}
			}
		}

		public string Url { get; }

		public string Output
		{
			get { lock ( output ) return output.ToString(); }
		}

		public static string FreeUrl( )
		{
			// Port 0 lets the OS choose a free port, which is released before the child binds it.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return "http://127.0.0.1:" + port;
		}

		public void Dispose( )
		{
			// Kill(true) ends the whole process tree.
			process.Kill(true);
			process.WaitForExit();
		}
	}

	/// <summary>The service, with tracing on, and the central-server stand-in at the URL that the sample data names.</summary>
	public sealed class Servers : IDisposable
	{
		public readonly Server Service = new Server("Security.dll", Server.FreeUrl(), ("GAM_ENABLETRACING", "1"));
		public readonly Server SsoServer = new Server("SsoServer.dll", GAMDataStore.GetRepository("").gxTpr_Application.Find(a => a.gxTpr_Clientid == "ssoclient").gxTpr_Ssorestserverurl);

		public void Dispose( )
		{
			Service.Dispose();
			SsoServer.Dispose();
		}
	}

	[CollectionDefinition("servers")]
	public class ServersCollection : ICollectionFixture<Servers>
	{
	}
}
