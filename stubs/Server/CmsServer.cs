// Replacement for the app's CMS server and analytics server: a small local stand-in, not the real
// servers. GET /<model>/sync.json?after=T answers the rows of <data>/<model>.json changed after T,
// any other GET serves a file from <data>/files/, and a form POST is printed as an analytics line.
// "{cms}" in a data file stands for the server's own base URL, for image columns that hold URLs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

public class CmsServer : IDisposable
{
    /// <summary>Every line printed (cms and analytics lines); lock it to read it while requests run.</summary>
    public List<string> Log { get; } = new List<string>();
    public int Port { get; private set; }
    public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

    readonly string dataDir, filesDir, logFile;
    readonly TcpListener listener;
    volatile bool stopped;

    sealed class Request { public string Method, Path, Query, XHeaders = ""; public byte[] Body; }

    CmsServer(string dataDir, int port, string logFile)
    {
        if (!Directory.Exists(dataDir)) throw new DirectoryNotFoundException("no data folder: " + dataDir);
        this.dataDir = Path.GetFullPath(dataDir);
        filesDir = Path.Combine(this.dataDir, "files");
        this.logFile = logFile;
        listener = new TcpListener(IPAddress.Loopback, port);
    }

    /// <summary>Serves dataDir on 127.0.0.1 (port 0 picks a free port); logFile also gets the analytics lines.</summary>
    public static CmsServer Start(string dataDir, int port = 0, string logFile = null)
    {
        var server = new CmsServer(dataDir, port, logFile);
        server.listener.Start();
        server.Port = ((IPEndPoint)server.listener.LocalEndpoint).Port;
        Task.Run(server.AcceptLoop);
        return server;
    }

    public void Stop() { stopped = true; listener.Stop(); }
    public void Dispose() { Stop(); }

    async Task AcceptLoop()
    {
        while (!stopped)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(); }
            catch (Exception) { if (stopped) return; continue; }
            _ = Task.Run(() => Serve(client));
        }
    }

    void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                client.ReceiveTimeout = client.SendTimeout = 10000;
                NetworkStream stream = client.GetStream();
                Request req = ReadRequest(stream);
                if (req != null) Respond(stream, req);
            }
            catch (Exception) { } // a dropped or broken connection: nothing to answer
        }
    }

    static Request ReadRequest(NetworkStream s)
    {
        var data = new MemoryStream();
        var chunk = new byte[8192];
        int headerEnd = -1;
        while (headerEnd < 0)
        {
            int n = s.Read(chunk, 0, chunk.Length);
            if (n <= 0) return null;
            data.Write(chunk, 0, n);
            headerEnd = IndexOfBlankLine(data.GetBuffer(), (int)data.Length);
            if (headerEnd < 0 && data.Length > 65536) throw new IOException("headers too long");
        }
        byte[] all = data.ToArray();
        string[] lines = Encoding.Latin1.GetString(all, 0, headerEnd).Split("\r\n");
        string[] first = lines[0].Split(' ');
        string target = first.Length > 1 ? first[1] : "";
        int q = target.IndexOf('?');
        var req = new Request { Method = first[0], Path = q < 0 ? target : target.Substring(0, q), Query = q < 0 ? "" : target.Substring(q + 1) };
        var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (string line in lines)
        {
            int colon = line.IndexOf(':');
            if (colon > 0) headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            if (colon > 0 && line.StartsWith("X-", StringComparison.OrdinalIgnoreCase)) req.XHeaders += " " + line.Substring(0, colon).Trim() + "=" + line.Substring(colon + 1).Trim();
        }
        int length = 0;
        // Only a Content-Length body is read. A chunked request body, which HTTP/1.1 servers must
        // accept, is taken as empty here. A declared length over 16 MiB is cut to 16 MiB, so the
        // rest of the body is left unread.
        if (headers.TryGetValue("Content-Length", out string text) && int.TryParse(text, out length)) length = Math.Clamp(length, 0, 16 << 20);
        int have = Math.Min(all.Length - (headerEnd + 4), length);
        if (have < length && headers.TryGetValue("Expect", out text) && text.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
            s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
        req.Body = new byte[length];
        Array.Copy(all, headerEnd + 4, req.Body, 0, have);
        s.ReadExactly(req.Body, have, length - have);
        return req;
    }

    static int IndexOfBlankLine(byte[] b, int count)
    {
        for (int i = 0; i + 3 < count; i++)
            if (b[i] == '\r' && b[i + 1] == '\n' && b[i + 2] == '\r' && b[i + 3] == '\n') return i;
        return -1;
    }

    void Respond(Stream s, Request req)
    {
        int status;
        byte[] body = null;
        string type = "text/plain", syncTime = null;
        try
        {
            // Only GET and POST are handled. Any other method gets 405 here, HEAD included,
            // although HTTP/1.1 requires general-purpose servers to support HEAD.
            if (req.Method == "POST") { status = 200; body = Encoding.ASCII.GetBytes("OK"); }
            else if (req.Method == "GET") status = Get(req, out body, out type, out syncTime);
            else status = 405;
        }
        catch (Exception e) { status = 500; body = Encoding.UTF8.GetBytes(e.Message); type = "text/plain"; syncTime = null; }

        if (req.Method == "POST") AddLine(AnalyticsLine(req), logFile);
        else AddLine("cms " + req.Method + " " + req.Path + req.XHeaders + " -> " + status, null);

        if (body == null) { body = Encoding.ASCII.GetBytes(Reason(status)); type = "text/plain"; }
        var head = new StringBuilder();
        head.Append("HTTP/1.1 ").Append(status).Append(' ').Append(Reason(status)).Append("\r\n");
        head.Append("Content-Type: ").Append(type).Append("\r\nContent-Length: ").Append(body.Length).Append("\r\n");
        if (syncTime != null) head.Append("X-Cms-Last-Modified: ").Append(OneLine(syncTime)).Append("\r\n");
        // Each connection carries one request and is closed after the answer, whereas HTTP/1.1
        // keeps connections open by default.
        head.Append("Connection: close\r\n\r\n");
        s.Write(Encoding.UTF8.GetBytes(head.ToString()));
        s.Write(body);
        s.Flush();
    }

    int Get(Request req, out byte[] body, out string type, out string syncTime)
    {
        body = null; type = "application/json"; syncTime = null;
        string path = Uri.UnescapeDataString(req.Path);
        Match sync = Regex.Match(path, @"^/([A-Za-z0-9_\-]+)/sync\.json$");
        if (sync.Success) return Sync(sync.Groups[1].Value, QueryValue(req.Query, "after"), out body, out syncTime);

        type = ContentType(path);
        string full;
        try { full = Path.GetFullPath(Path.Combine(filesDir, path.TrimStart('/'))); }
        catch (Exception) { return 404; }
        if (!full.StartsWith(filesDir + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(full)) return 404;
        body = File.ReadAllBytes(full);
        return 200;
    }

    int Sync(string model, string after, out byte[] body, out string syncTime)
    {
        body = null; syncTime = null;
        string file = Path.Combine(dataDir, model + ".json");
        if (!File.Exists(file)) return 404;
        JsonArray rows = JsonNode.Parse(File.ReadAllText(file).Replace("{cms}", BaseUrl)) as JsonArray;
        if (rows == null) throw new InvalidDataException(model + ".json is not a JSON array");

        DateTime? since = ParseTime(after);
        var result = new JsonArray();
        string latestText = null;
        DateTime latest = DateTime.MinValue;
        foreach (JsonNode node in rows)
        {
            JsonObject row = node as JsonObject;
            if (row == null) continue;
            string changed = row["changed_at"] is JsonValue v && v.TryGetValue(out string text) ? text : null;
            DateTime time = ParseTime(changed) ?? DateTime.MinValue;
            if (changed != null && (latestText == null || time > latest)) { latest = time; latestText = changed; }
            if (since != null && time <= since.Value) continue;
            var copy = new JsonObject();
            foreach (KeyValuePair<string, JsonNode> field in row)
                if (field.Key != "changed_at") copy[field.Key] = field.Value?.DeepClone();
            result.Add(copy);
        }
        syncTime = latestText ?? (since != null ? after : "");
        var answer = new JsonObject { [model] = result, ["_info"] = new JsonObject { ["sync_time"] = syncTime } };
        body = Encoding.UTF8.GetBytes(answer.ToJsonString());
        return 200;
    }

    static DateTime? ParseTime(string text)
    {
        const DateTimeStyles utc = DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal;
        return DateTime.TryParse(text, CultureInfo.InvariantCulture, utc, out DateTime time) ? time : null;
    }

    // Query values keep '+' as is: the app puts the sync time in the query without escaping it.
    static string QueryValue(string query, string name)
    {
        foreach (string pair in query.Split('&'))
        {
            int eq = pair.IndexOf('=');
            if (eq > 0 && Uri.UnescapeDataString(pair.Substring(0, eq)) == name) return Uri.UnescapeDataString(pair.Substring(eq + 1));
        }
        return null;
    }

    static string AnalyticsLine(Request req)
    {
        var line = new StringBuilder("analytics ").Append(req.Path);
        foreach (string pair in Encoding.UTF8.GetString(req.Body).Split('&'))
        {
            if (pair.Length == 0) continue;
            int eq = pair.IndexOf('=');
            string name = eq < 0 ? pair : pair.Substring(0, eq), value = eq < 0 ? "" : pair.Substring(eq + 1);
            line.Append(' ').Append(WebUtility.UrlDecode(name)).Append('=').Append(WebUtility.UrlDecode(value));
        }
        return OneLine(line.ToString());
    }

    void AddLine(string line, string toFile)
    {
        lock (Log)
        {
            Log.Add(line);
            Console.WriteLine(line);
            if (toFile != null) File.AppendAllText(toFile, line + Environment.NewLine);
        }
    }

    static string OneLine(string text) { return text.Replace('\r', ' ').Replace('\n', ' '); }

    static readonly Dictionary<string, string> ContentTypes = new Dictionary<string, string>
    {
        [".png"] = "image/png", [".jpg"] = "image/jpeg", [".jpeg"] = "image/jpeg", [".json"] = "application/json", [".txt"] = "text/plain",
    };

    static string ContentType(string path)
    {
        return ContentTypes.TryGetValue(Path.GetExtension(path).ToLowerInvariant(), out string type) ? type : "application/octet-stream";
    }

    static string Reason(int status)
    {
        return status == 200 ? "OK" : status == 404 ? "Not Found" : status == 405 ? "Method Not Allowed" : "Internal Server Error";
    }

    /// <summary>dotnet run --project stubs/Server -- --data DIR [--port N] [--log FILE]</summary>
    public static int Main(string[] args)
    {
        string data = null, log = null;
        int port = 0;
        bool ok = args.Length % 2 == 0;
        for (int i = 0; ok && i < args.Length; i += 2)
        {
            if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--log") log = args[i + 1];
            else ok = args[i] == "--port" && int.TryParse(args[i + 1], out port);
        }
        if (!ok || data == null)
        {
            Console.Error.WriteLine("usage: Server --data DIR [--port N] [--log FILE]");
            return 2;
        }
        using (CmsServer server = Start(data, port, log))
        {
            Console.WriteLine("listening on " + server.BaseUrl);
            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; done.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => done.Set();
            done.Wait();
        }
        return 0;
    }
}
