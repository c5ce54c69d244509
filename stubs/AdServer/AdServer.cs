// Stands in for the ad server that the Torronor ad client talks to: an HttpListener on
// 127.0.0.1 at a free port. It answers each route with the body it was given, serves image bytes
// for the ads' picture and icon addresses, answers 404 to anything else, and records every request.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class AdServer
{
    private readonly object gate = new object();
    private readonly Dictionary<string, byte[]> answers = new Dictionary<string, byte[]>();
    private readonly List<string> requests = new List<string>();
    private HttpListener listener;
    private Thread thread;

    public string Url { get; private set; }

    /// <summary>
    /// Each request's path and raw query as sent, e.g. "/ROUTE?k=v&k2=v2". A copy.
    /// </summary>
    public List<string> Requests
    {
        get
        {
            lock (gate)
            {
                return new List<string>(requests);
            }
        }
    }

    public void Start()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        Url = "http://127.0.0.1:" + port + "/";
        listener = new HttpListener();
        listener.Prefixes.Add(Url);
        listener.Start();
        thread = new Thread(Listen);
        thread.IsBackground = true;
        thread.Start();
        Console.WriteLine("[AdServer] listening at " + Url);
    }

    /// <summary>
    /// Answers GET Url + route with body.
    /// </summary>
    public void SetRoute(string route, string body)
    {
        lock (gate)
        {
            answers["/" + route] = Encoding.UTF8.GetBytes(body);
        }
    }

    /// <summary>
    /// Serves bytes at Url + path, an ad's picture or icon address.
    /// </summary>
    public void SetImage(string path, byte[] bytes)
    {
        lock (gate)
        {
            answers["/" + path] = bytes;
        }
    }

    public void Stop()
    {
        listener.Close();
        thread.Join();
    }

    private void Listen()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                // Stop closed the listener.
                return;
            }

            string raw = context.Request.RawUrl;
            int query = raw.IndexOf('?');
            string path = query < 0 ? raw : raw.Substring(0, query);
            byte[] body;
            lock (gate)
            {
                requests.Add(raw);
                answers.TryGetValue(path, out body);
            }
            Console.WriteLine("[AdServer] GET " + raw + (body == null ? " -> 404" : ""));

            context.Response.StatusCode = body == null ? 404 : 200;
            if (body != null)
            {
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            context.Response.Close();
        }
    }
}
