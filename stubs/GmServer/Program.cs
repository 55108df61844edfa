// Stand-in for the game's server, the one HttpManage talks to. It answers, on 127.0.0.1 only, a
// POST to /gm_server/dataserver whose body is Uri.EscapeDataString of
// {"params":"channel$...","gm_server":"1.0","method":...,"id":1}:
//   CreateAccount  params channel$deviceId  -> result: a new account id, one per call
//   Login          params channel$id        -> result: {"month_card":"","is_first":bool,"can_daily_charge":false}
//                                              is_first is true on an id's first login while it runs
//   ChargeRequest, ChargeVerify, getCardReward, ChargeGetReward
//                                           -> result: {"paid":false}; every purchase is unpaid
// Accounts live in memory while it runs. Usage: GmServer [port]  (default 8989; 0 picks a free one).
// It prints "GmServer listening on http://127.0.0.1:<port>/" when ready and runs until it is killed.

using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;

int port = args.Length > 0 ? int.Parse(args[0]) : 8989;
if (port == 0)
{
    var probe = new TcpListener(IPAddress.Loopback, 0);
    probe.Start();
    port = ((IPEndPoint)probe.LocalEndpoint).Port;
    probe.Stop();
}
var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"GmServer listening on http://127.0.0.1:{port}/");

long nextId = 10001;
var loggedIn = new HashSet<string>();
while (true)
{
    HttpListenerContext context = listener.GetContext();
    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
    JsonObject request = JsonNode.Parse(Uri.UnescapeDataString(body)).AsObject();
    string[] fields = request["params"].ToString().Split('$');
    JsonNode result;
    switch (request["method"].ToString())
    {
        case "CreateAccount":
            result = nextId++;
            break;
        case "Login":
            result = new JsonObject
            {
                ["month_card"] = "",
                ["is_first"] = loggedIn.Add(fields[1]),
                ["can_daily_charge"] = false,
            };
            break;
        default:
            result = new JsonObject { ["paid"] = false };
            break;
    }
    byte[] reply = Encoding.UTF8.GetBytes(new JsonObject { ["id"] = request["id"]?.DeepClone(), ["result"] = result }.ToJsonString());
    context.Response.ContentType = "application/json";
    context.Response.OutputStream.Write(reply);
    context.Response.Close();
}
