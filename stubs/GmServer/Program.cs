// Stand-in for the game's server, the one HttpManage talks to. It answers, on 127.0.0.1 only,
// a POST to /gm_server/dataserver (with or without the client's trailing space, raw or as %20)
// whose body is Uri.EscapeDataString of {"params":"channel$...","gm_server":"1.0","method":...,"id":1}.
//   CreateAccount  params channel$deviceId  -> result: a new account id (a number), one per call
//   Login          params channel$id        -> result: {"month_card":"","is_first":bool,"can_daily_charge":false}
//                                              (an id it does not know is still answered, and kept)
//   ChargeRequest, ChargeVerify, getCardReward, ChargeGetReward
//                                           -> result: {"paid":false}; every purchase is unpaid and
//                                              nothing is granted
// Accounts live in memory while it runs. Usage: GmServer [port]  (default 8989; 0 picks a free one).
// It prints "GmServer listening on http://127.0.0.1:<port>/" when ready and runs until it is killed.

using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

int port = 8989;
if (args.Length > 0 && (!int.TryParse(args[0], out port) || port < 0 || port > 65535))
{
    Console.Error.WriteLine("usage: GmServer [port]   (default 8989; 0 picks a free port)");
    return 2;
}

var listener = new TcpListener(IPAddress.Loopback, port);
try
{
    listener.Start();
}
catch (SocketException e)
{
    Console.Error.WriteLine($"GmServer: cannot listen on 127.0.0.1:{port}: {e.Message}");
    return 1;
}
port = ((IPEndPoint)listener.LocalEndpoint).Port;
Console.WriteLine($"GmServer listening on http://127.0.0.1:{port}/");

var accounts = new Accounts();
while (true)
{
    TcpClient client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => Http.Serve(client, accounts));
}

// Accounts kept while the server runs: id -> whether it has logged in yet.
sealed class Accounts
{
    private readonly object gate = new object();
    private readonly Dictionary<string, bool> loggedIn = new Dictionary<string, bool>();
    private long nextId = 10001;

    public long Create()
    {
        lock (gate)
        {
            long id = nextId++;
            loggedIn[id.ToString()] = false;
            return id;
        }
    }

    // True on the first Login of an id; an id it does not know counts as new.
    public bool LogIn(string id)
    {
        lock (gate)
        {
            bool first = !loggedIn.TryGetValue(id, out bool seen) || !seen;
            loggedIn[id] = true;
            return first;
        }
    }
}

static class Rpc
{
    // Answers one request body; returns the HTTP status and the JSON reply.
    public static (int status, string json) Answer(string body, Accounts accounts)
    {
        string text = body.Trim();
        if (!text.StartsWith('{'))
            text = Uri.UnescapeDataString(text);

        JsonObject request;
        try
        {
            request = JsonNode.Parse(text) as JsonObject;
        }
        catch (JsonException)
        {
            request = null;
        }
        if (request == null)
            return (400, Reply(null, null, "the body is not a JSON object"));

        JsonNode id = request["id"]?.DeepClone();
        string method = Text(request["method"]);
        string[] fields = (Text(request["params"]) ?? "").Split('$');

        switch (method)
        {
            case "CreateAccount":
                return (200, Reply(id, JsonValue.Create(accounts.Create())));
            case "Login":
                string account = fields.Length > 1 ? fields[1] : "";
                return (200, Reply(id, new JsonObject
                {
                    ["month_card"] = "",
                    ["is_first"] = accounts.LogIn(account),
                    ["can_daily_charge"] = false,
                }));
            case "ChargeRequest":
            case "ChargeVerify":
            case "getCardReward":
            case "ChargeGetReward":
                return (200, Reply(id, new JsonObject { ["paid"] = false }));
            default:
                return (400, Reply(id, null, "unknown method: " + (method ?? "(none)")));
        }
    }

    private static string Text(JsonNode node) =>
        node is JsonValue v && v.TryGetValue(out string s) ? s : node?.ToJsonString();

    private static string Reply(JsonNode id, JsonNode result, string error = null)
    {
        var reply = new JsonObject { ["id"] = id, ["result"] = result };
        if (error != null)
            reply["error"] = error;
        return reply.ToJsonString();
    }
}

// A minimal HTTP/1.1 server side: one request per connection, then the connection closes.
static class Http
{
    private const int MaxHeader = 16 * 1024;
    private const int MaxBody = 1024 * 1024;

    public static async Task Serve(TcpClient client, Accounts accounts)
    {
        using (client)
        {
            try
            {
                client.ReceiveTimeout = 10000;
                client.SendTimeout = 10000;
                Stream stream = client.GetStream();
                var (status, json) = await Handle(stream, accounts);
                await Respond(stream, status, json);
            }
            catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException)
            {
                // The client went away or timed out; nothing to answer.
            }
        }
    }

    private static async Task<(int, string)> Handle(Stream stream, Accounts accounts)
    {
        var reader = new ByteReader(stream);
        string requestLine = await reader.ReadLine();
        if (requestLine == null)
            throw new IOException("no request");

        // "METHOD target HTTP/x.y"; the target may hold a raw space ("/gm_server/dataserver ").
        int first = requestLine.IndexOf(' ');
        int last = requestLine.LastIndexOf(' ');
        if (first < 0 || last <= first || !requestLine.Substring(last + 1).StartsWith("HTTP/"))
            return (400, Error("malformed request line"));
        string verb = requestLine.Substring(0, first);
        string target = requestLine.Substring(first + 1, last - first - 1);

        long contentLength = -1;
        bool chunked = false;
        int headerBytes = requestLine.Length;
        string line;
        while (!string.IsNullOrEmpty(line = await reader.ReadLine()))
        {
            headerBytes += line.Length;
            if (headerBytes > MaxHeader)
                return (431, Error("headers too large"));
            int colon = line.IndexOf(':');
            if (colon <= 0)
                continue;
            string name = line.Substring(0, colon).Trim();
            string value = line.Substring(colon + 1).Trim();
            if (name.Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
                long.TryParse(value, out contentLength);
            else if (name.Equals("Transfer-Encoding", StringComparison.OrdinalIgnoreCase))
                chunked = value.Contains("chunked", StringComparison.OrdinalIgnoreCase);
            else if (name.Equals("Expect", StringComparison.OrdinalIgnoreCase)
                     && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
        }
        if (line == null)
            throw new IOException("headers cut short");

        string path = target;
        int query = path.IndexOf('?');
        if (query >= 0)
            path = path.Substring(0, query);
        if (Uri.UnescapeDataString(path).TrimEnd(' ') != "/gm_server/dataserver")
            return (404, Error("no such path: " + target));
        if (verb != "POST")
            return (405, Error("POST only"));

        byte[] body;
        if (chunked)
            body = await reader.ReadChunked(MaxBody);
        else if (contentLength > MaxBody)
            return (413, Error("body too large"));
        else
            body = await reader.ReadExactly((int)Math.Max(contentLength, 0));
        if (body == null)
            return (413, Error("body too large"));

        return Rpc.Answer(Encoding.UTF8.GetString(body), accounts);
    }

    private static string Error(string message) =>
        new JsonObject { ["id"] = null, ["result"] = null, ["error"] = message }.ToJsonString();

    private static async Task Respond(Stream stream, int status, string json)
    {
        byte[] body = Encoding.UTF8.GetBytes(json);
        string reason = status switch
        {
            200 => "OK",
            400 => "Bad Request",
            404 => "Not Found",
            405 => "Method Not Allowed",
            413 => "Content Too Large",
            431 => "Request Header Fields Too Large",
            _ => "Error",
        };
        string head = $"HTTP/1.1 {status} {reason}\r\n"
                    + "Content-Type: application/json; charset=utf-8\r\n"
                    + $"Content-Length: {body.Length}\r\n"
                    + "Connection: close\r\n\r\n";
        await stream.WriteAsync(Encoding.ASCII.GetBytes(head));
        await stream.WriteAsync(body);
        await stream.FlushAsync();
    }
}

// Reads lines and bodies from the connection through one buffer.
sealed class ByteReader
{
    private readonly Stream stream;
    private readonly byte[] buffer = new byte[8192];
    private int start, end;

    public ByteReader(Stream stream) => this.stream = stream;

    private async Task<bool> Fill()
    {
        if (start < end)
            return true;
        start = 0;
        end = await stream.ReadAsync(buffer);
        return end > 0;
    }

    // A line without its CRLF, or null at the end of the stream.
    public async Task<string> ReadLine()
    {
        var line = new List<byte>();
        while (await Fill())
        {
            byte b = buffer[start++];
            if (b == '\n')
                return Encoding.UTF8.GetString(line.ToArray()).TrimEnd('\r');
            line.Add(b);
            if (line.Count > 16 * 1024)
                throw new IOException("line too long");
        }
        return null;
    }

    public async Task<byte[]> ReadExactly(int count)
    {
        var data = new byte[count];
        int done = 0;
        while (done < count)
        {
            if (!await Fill())
                throw new IOException("body cut short");
            int n = Math.Min(count - done, end - start);
            Array.Copy(buffer, start, data, done, n);
            start += n;
            done += n;
        }
        return data;
    }

    // The body of a chunked request, or null when it passes max.
    public async Task<byte[]> ReadChunked(int max)
    {
        var body = new MemoryStream();
        while (true)
        {
            string sizeLine = await ReadLine() ?? throw new IOException("chunk cut short");
            int semicolon = sizeLine.IndexOf(';');
            string hex = (semicolon >= 0 ? sizeLine.Substring(0, semicolon) : sizeLine).Trim();
            if (!int.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out int size) || size < 0)
                throw new IOException("bad chunk size");
            if (size == 0)
                break;
            if (body.Length + size > max)
                return null;
            body.Write(await ReadExactly(size));
            await ReadLine();
        }
        string trailer;
        while (!string.IsNullOrEmpty(trailer = await ReadLine())) { }
        return body.ToArray();
    }
}
