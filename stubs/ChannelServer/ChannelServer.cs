// Stands in for the channel's config and stream server (stream.example), which can't be had here: a small HTTP
// proxy on 127.0.0.1 that answers each request with the file under its www/ folder at the request's path, and
// 404 where there is none. The app reaches it through the standard proxy setting: http_proxy=http://127.0.0.1:8080
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ChannelServer
{
    public static class Server
    {
        public static TcpListener Start(string root, int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                    _ = Answer(await listener.AcceptTcpClientAsync(), root);
            });
            return listener;
        }

        static async Task Answer(TcpClient client, string root)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var reader = new StreamReader(stream);
                var target = (await reader.ReadLineAsync())?.Split(' ')[1];  // GET http://stream.example/PATH HTTP/1.1
                while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
                var file = Path.Combine(root, new Uri(new Uri("http://stream.example/"), target).AbsolutePath.TrimStart('/'));
                var found = File.Exists(file);
                var body = found ? File.ReadAllBytes(file) : [];
                await stream.WriteAsync(Encoding.ASCII.GetBytes($"HTTP/1.1 {(found ? "200 OK" : "404 Not Found")}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n"));
                await stream.WriteAsync(body);
            }
        }

        static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            Start(Path.Combine(AppContext.BaseDirectory, "www"), port);
            Console.WriteLine($"ChannelServer on http://127.0.0.1:{port}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
