using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Stands in for a server the code names by a fixed address: a loopback HTTP server that is also
/// the HTTP proxy setting while it lives, so it answers plain requests and a proxy's absolute-URI
/// ones. A path it holds gets its bytes, any other GET a 404 and a POST a 200, one connection
/// each, until it has answered maxRequests or 20 seconds are up. Requests keeps "METHOD target
/// body" for each.
/// </summary>
sealed class LoopbackServer : IDisposable {
	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	readonly CancellationTokenSource stop = new CancellationTokenSource(TimeSpan.FromSeconds(20));
	readonly List<string> requests = new List<string>();
	readonly Dictionary<string, byte[]> files;
	readonly IWebProxy proxy = HttpClient.DefaultProxy;
	public readonly int port;

	public LoopbackServer(Dictionary<string, byte[]> files, int maxRequests) {
		this.files = files;
		listener.Start();
		port = ((IPEndPoint)listener.LocalEndpoint).Port;
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
		Task.Run(() => Serve(maxRequests));
	}

	public string[] Requests {
		get {
			lock (requests) {
				return requests.ToArray();
			}
		}
	}

	async Task Serve(int maxRequests) {
		try {
			for (int i = 0; i < maxRequests; i++) {
				using (TcpClient client = await listener.AcceptTcpClientAsync(stop.Token)) {
					client.ReceiveTimeout = 5000;
					Answer(client.GetStream());
				}
			}
		} catch (Exception e) when (e is OperationCanceledException || e is IOException || e is SocketException) {
		} finally {
			listener.Stop();
		}
	}

	void Answer(NetworkStream stream) {
		StreamReader reader = new StreamReader(stream, Encoding.ASCII);
		string[] request = reader.ReadLine().Split(' ');
		int length = 0;
		for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine()) {
			if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) {
				length = int.Parse(line.Substring(15).Trim());
			}
		}
		char[] body = new char[length];
		reader.ReadBlock(body, 0, length);
		lock (requests) {
			requests.Add(request[0] + " " + request[1] + (length > 0 ? " " + new string(body) : ""));
		}
		string path = request[1].StartsWith("http") ? new Uri(request[1]).AbsolutePath : request[1];
		bool found = files.TryGetValue(path, out byte[] content);
		string status = request[0] == "GET" && !found ? "404 Not Found" : "200 OK";
		content = content ?? new byte[0];
		stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n"));
		stream.Write(content);
	}

	public void Dispose() {
		HttpClient.DefaultProxy = proxy;
		stop.Cancel();
	}
}
