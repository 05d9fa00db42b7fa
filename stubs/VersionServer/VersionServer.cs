// Stand-in for the game's version-switch server: answers GET /Game/game?... on 127.0.0.1 with a fixed reply text.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// HTTP server on http://127.0.0.1:PORT (a free port). Requests to /Game/game (any query) get the
/// reply text; other paths get 404. Url is what HttpPost's VERSION_SERVER_URL should be.
/// </summary>
public sealed class VersionServer
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly List<string> _requests = new List<string>();
    private readonly string _reply;
    private readonly int _port = FreePort();

    private VersionServer(string reply)
    {
        _reply = reply;
    }

    /// <summary>The server's base address, "http://127.0.0.1:PORT" (no trailing slash).</summary>
    public string Url
    {
        get { return "http://127.0.0.1:" + _port; }
    }

    /// <summary>Path and query of every request answered with the reply, in order.</summary>
    public List<string> Requests
    {
        get
        {
            lock (_requests)
            {
                return new List<string>(_requests);
            }
        }
    }

    /// <summary>Starts a server on a free port that answers with reply.</summary>
    public static VersionServer Start(string reply)
    {
        VersionServer server = new VersionServer(reply);
        server._listener.Prefixes.Add(server.Url + "/");
        server._listener.Start();
        Task.Run(server.Serve);
        return server;
    }

    public void Stop()
    {
        if (_listener.IsListening)
        {
            _listener.Stop();
        }
        _listener.Close();
    }

    private static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            HttpListenerResponse response = context.Response;
            byte[] body;
            if (context.Request.Url.AbsolutePath == "/Game/game")
            {
                lock (_requests)
                {
                    _requests.Add(context.Request.Url.PathAndQuery);
                }
                body = Encoding.UTF8.GetBytes(_reply);
                response.ContentType = "text/plain; charset=utf-8";
            }
            else
            {
                body = Encoding.UTF8.GetBytes("Not Found");
                response.StatusCode = 404;
            }
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
