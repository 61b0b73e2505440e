// Stand-in for the game's backend server: HTTP on a loopback address. POST .../dynamodb with
// {"operation":"create"} keeps payload.Item under payload.TableName and prints it; "read" answers
// the kept item of payload.TableName whose fields match payload.Key ({} when none).
// POST .../cognito keeps the payload and answers it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

public class Backend
{
    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, List<JsonObject>> tables = new Dictionary<string, List<JsonObject>>();
    readonly List<JsonNode> cognito = new List<JsonNode>();

    public static void Main(string[] args)
    {
        var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
        new Backend().Start(prefix);
        Console.WriteLine("backend: listening on " + prefix);
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }

    public void Start(string prefix)
    {
        listener.Prefixes.Add(prefix);
        listener.Start();
        listener.BeginGetContext(OnRequest, null);
    }

    public void Stop() { listener.Close(); }

    void OnRequest(IAsyncResult ar)
    {
        HttpListenerContext context;
        try { context = listener.EndGetContext(ar); listener.BeginGetContext(OnRequest, null); }
        catch (Exception) { return; }
        string answer;
        int status = 200;
        try
        {
            var body = JsonNode.Parse(new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd());
            lock (tables) answer = Handle(context.Request.Url.Segments.Last(), body);
        }
        catch (Exception e) { status = 400; answer = new JsonObject { ["error"] = e.Message }.ToJsonString(); }
        var bytes = Encoding.UTF8.GetBytes(answer);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    string Handle(string function, JsonNode body)
    {
        if (function == "cognito")
        {
            cognito.Add(body);
            Console.WriteLine("backend: cognito " + body.ToJsonString());
            return body.ToJsonString();
        }
        if (function != "dynamodb") throw new Exception("unknown function " + function);
        var payload = body["payload"].AsObject();
        var table = (string)payload["TableName"];
        if (!tables.ContainsKey(table)) tables[table] = new List<JsonObject>();
        switch ((string)body["operation"])
        {
            case "create":
                var item = payload["Item"].AsObject();
                tables[table].Add(item);
                Console.WriteLine("backend: " + table + " " + item.ToJsonString());
                return "{}";
            case "read":
                var key = payload["Key"].AsObject();
                var found = tables[table].FirstOrDefault(i => key.All(k => i[k.Key]?.ToJsonString() == k.Value?.ToJsonString()));
                return found == null ? "{}" : found.ToJsonString();
        }
        throw new Exception("unknown operation " + body["operation"]);
    }
}
