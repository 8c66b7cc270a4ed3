// Stand-in for the more-games links server that LoadXML names, which can't be had here: a small HTTP
// server on 127.0.0.1 that serves the files of a folder (site/: links/moregames.xml and blank thumbnails). WWW
// reaches it as its proxy (http_proxy), so the request names the links server's own URL.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class LinksServer
{
	/// <summary>Serves folder on the port (0: any free one) and returns the port.</summary>
	public static int Start(string folder, int port)
	{
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		new Thread(() => { while (true) Serve(listener.AcceptTcpClient(), folder); }) { IsBackground = true }.Start();
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	static void Serve(TcpClient client, string folder)
	{
		using (client)
		using (var stream = client.GetStream())
		{
			var reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? "").Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }
			string path = request.Length > 1 ? Path.Combine(folder, new Uri(new Uri("http://links/"), request[1]).AbsolutePath.TrimStart('/')) : "";
			bool found = File.Exists(path);
			byte[] body = found ? File.ReadAllBytes(path) : Encoding.ASCII.GetBytes("not found");
			string head = (found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
			stream.Write(Encoding.ASCII.GetBytes(head));
			stream.Write(body);
		}
	}
}
