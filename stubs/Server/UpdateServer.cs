// Stand-in for the game's update server (version files, data zips, configs, notices, prices) and its time server: a small HTTP server on 127.0.0.1 serving a folder, and at /time the current time as "t=" + Unix milliseconds.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class UpdateServer : IDisposable
{
    public readonly string folder;
    public readonly int port;
    public Func<long> nowMilliseconds = () => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    readonly TcpListener listener;
    readonly Thread thread;

    public string AddressPrefix { get { return "http://127.0.0.1:" + port + "/"; } }
    public string TimeUrl { get { return AddressPrefix + "time"; } }

    public UpdateServer(string folder, int port = 0)
    {
        this.folder = Path.GetFullPath(folder);
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        this.port = ((IPEndPoint)listener.LocalEndpoint).Port;
        thread = new Thread(Serve) { IsBackground = true, Name = "UpdateServer" };
        thread.Start();
    }

    void Serve()
    {
        while (true)
        {
            TcpClient client;
            try { client = listener.AcceptTcpClient(); }
            catch (SocketException) { return; }
            catch (ObjectDisposedException) { return; }
            ThreadPool.QueueUserWorkItem(_ => Answer(client));
        }
    }

    void Answer(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            try
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                string path = request.Length > 1 ? Uri.UnescapeDataString(request[1].Split('?')[0]) : "/";
                byte[] body = null;
                if (path == "/time") body = Encoding.ASCII.GetBytes("t=" + nowMilliseconds());
                else
                {
                    string file = Path.GetFullPath(Path.Combine(folder, path.TrimStart('/')));
                    if (file.StartsWith(folder) && File.Exists(file)) body = File.ReadAllBytes(file);
                }
                bool found = body != null;
                if (!found) body = Encoding.ASCII.GetBytes("Not Found");
                byte[] head = Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found")
                    + "\r\nContent-Type: application/octet-stream\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
            catch (IOException) { }
        }
    }

    public void Dispose()
    {
        listener.Stop();
    }
}
