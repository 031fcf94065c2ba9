// Stand-in for the game's server (customers, level rewards, sharing) and for Facebook's Graph API
// (me/scores, <app id>/scores). Not the real server: it does the same work with what it is sent,
// keeping everything in memory, on http://localhost:<port>/ only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using Reply = (int Status, string Json);

public class SoltebexServer : IDisposable
{
    class Customer
    {
        public int Id;
        public string FirstName, Email, Password, PhonePrefix, PhoneNumber;
        public bool Subscription;
    }

    class Completion
    {
        public int Id;
        public Customer Customer;
        public bool Rewarded;
    }

    static readonly string[] SignupFields = { "first_name", "email", "password", "phone_prefix", "phone_number", "subscription" };
    static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    readonly object _lock = new object();
    readonly List<Customer> _customers = new List<Customer>();
    readonly Dictionary<string, Customer> _tokens = new Dictionary<string, Customer>();
    readonly List<Completion> _completions = new List<Completion>();
    readonly HashSet<string> _rewardedLevels = new HashSet<string>();
    readonly Dictionary<string, (string Name, int Score)> _scores = new Dictionary<string, (string Name, int Score)>();
    HttpListener _listener;
    Thread _thread;

    public SoltebexServer(int port) { Port = port; }

    public int Port { get; private set; }

    public void Start()
    {
        if (Port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        _listener = new HttpListener();
        _listener.Prefixes.Add("http://localhost:" + Port + "/");
        _listener.Start();
        _thread = new Thread(Loop) { IsBackground = true, Name = "SoltebexServer" };
        _thread.Start();
    }

    public void Stop()
    {
        if (_listener == null) return;
        _listener.Close();
        _thread.Join();
        _listener = null;
    }

    public void Dispose() { Stop(); }

    void Loop()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = _listener.GetContext(); }
            catch (Exception) { return; } // closed by Stop()
            ThreadPool.QueueUserWorkItem(_ => Serve(context));
        }
    }

    void Serve(HttpListenerContext context)
    {
        try
        {
            HttpListenerRequest request = context.Request;
            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            string path = request.Url.AbsolutePath.Trim('/');
            string query = request.Url.Query.TrimStart('?');
            Reply reply;
            lock (_lock) reply = Route(request.HttpMethod, path, ParseForm(body), ParseForm(query), request.Headers["Authorization"]);
            byte[] bytes = Encoding.UTF8.GetBytes(reply.Json);
            context.Response.StatusCode = reply.Status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("SoltebexServer: " + e.Message);
            context.Response.Abort();
        }
    }

    // Bodies as HTTPRequest sends them: "key=value&key=value&", keys and values URL-escaped.
    static Dictionary<string, string> ParseForm(string text)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int equals = pair.IndexOf('=');
            if (equals < 0) form[WebUtility.UrlDecode(pair)] = "";
            else form[WebUtility.UrlDecode(pair.Substring(0, equals))] = WebUtility.UrlDecode(pair.Substring(equals + 1));
        }
        return form;
    }

    Reply Route(string method, string path, Dictionary<string, string> form, Dictionary<string, string> query, string authorization)
    {
        if (method == "POST" && path == "customers") return CreateCustomer(form);
        if (method == "POST" && path == "customers/authenticate") return Authenticate(form);
        if (method == "POST" && path == "zfh/complete-level") return CompleteLevel(form, authorization);
        if (method == "POST" && path == "zfh/share-reward.json") return ShareReward(form, authorization);
        if (method == "POST" && path == "graph/me/scores") return PostScore(form);
        string[] parts = path.Split('/');
        if (method == "GET" && parts.Length == 3 && parts[0] == "graph" && parts[1] != "me" && parts[2] == "scores") return ListScores(query);
        return Refuse(404, "No such endpoint: " + method + " /" + path);
    }

    Reply CreateCustomer(Dictionary<string, string> form)
    {
        if (Missing(form, SignupFields) is Reply no) return no;
        if (ByEmail(form["email"]) != null)
            return Refuse(409, "Email already registered");
        Customer customer = new Customer
        {
            Id = _customers.Count + 1,
            FirstName = form["first_name"],
            Email = form["email"],
            Password = form["password"],
            PhonePrefix = form["phone_prefix"],
            PhoneNumber = form["phone_number"],
            Subscription = string.Equals(form["subscription"], "true", StringComparison.OrdinalIgnoreCase),
        };
        _customers.Add(customer);
        return Accept("Account created", new { customer = Describe(customer) });
    }

    Reply Authenticate(Dictionary<string, string> form)
    {
        if (Missing(form, "email", "password") is Reply no) return no;
        Customer customer = ByEmail(form["email"]);
        if (customer == null || customer.Password != form["password"]) return Refuse(401, "Invalid email or password");
        string token = Guid.NewGuid().ToString("N");
        _tokens[token] = customer;
        return Accept("Logged in", new { customer = Describe(customer) }, token);
    }

    Reply CompleteLevel(Dictionary<string, string> form, string authorization)
    {
        Customer customer = CustomerFor(authorization);
        if (customer == null) return Refuse(401, "Invalid or missing access token");
        if (Missing(form, "level_id", "score", "health") is Reply no) return no;
        if (!int.TryParse(form["level_id"], out int level) || !int.TryParse(form["score"], out _) || !int.TryParse(form["health"], out _))
            return Refuse(400, "level_id, score and health must be whole numbers");
        bool rewarded = _rewardedLevels.Add(customer.Id + "/" + level);
        Completion completion = new Completion { Id = _completions.Count + 1, Customer = customer, Rewarded = rewarded };
        _completions.Add(completion);
        if (!rewarded)
            return Accept("Level completed, already rewarded", new { rewarded = false, completed_level_id = completion.Id });
        string code = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
        return Accept("Level completed, reward won", new
        {
            rewarded = true,
            completed_level_id = completion.Id,
            code = new { code },
            reward = new { name = "Free pizza - level " + level },
        });
    }

    Reply ShareReward(Dictionary<string, string> form, string authorization)
    {
        Customer customer = CustomerFor(authorization);
        if (customer == null) return Refuse(401, "Invalid or missing access token");
        if (Missing(form, "email", "completed_level_id") is Reply no) return no;
        Completion completion = int.TryParse(form["completed_level_id"], out int id) ? _completions.FirstOrDefault(c => c.Id == id) : null;
        if (completion == null || completion.Customer != customer || !completion.Rewarded)
            return Refuse(403, "No reward of yours to share for that completed level");
        return Accept("Reward shared with " + form["email"], new { completed_level_id = completion.Id, email = form["email"] });
    }

    Reply PostScore(Dictionary<string, string> form)
    {
        if (Missing(form, "access_token", "score") is Reply no) return no;
        (string Id, string Name)? user = FacebookUser(form["access_token"]);
        if (user == null) return Refuse(401, "Invalid access token");
        if (!int.TryParse(form["score"], out int score)) return Refuse(400, "score must be a whole number");
        int best = _scores.TryGetValue(user.Value.Id, out var old) ? Math.Max(old.Score, score) : score;
        _scores[user.Value.Id] = (user.Value.Name, best);
        return Accept("Score saved", new { score = best });
    }

    Reply ListScores(Dictionary<string, string> query)
    {
        if (!query.TryGetValue("access_token", out string token) || FacebookUser(token) == null) return Refuse(401, "Invalid access token");
        var data = _scores.OrderByDescending(s => s.Value.Score)
            .Select(s => new { user = new { name = s.Value.Name, id = s.Key }, score = s.Value.Score });
        return (200, JsonSerializer.Serialize(new { data }, JsonOptions));
    }

    Customer ByEmail(string email) => _customers.FirstOrDefault(c => string.Equals(c.Email, email, StringComparison.OrdinalIgnoreCase));

    // The Facebook stand-in's token: "fb." + user id + "." + the UTF-8 bytes of the user's name in hex.
    static (string Id, string Name)? FacebookUser(string token)
    {
        // Identity comes from the token's own text, so any well-formed token is accepted;
        // Facebook's Graph API rejects tokens it did not issue.
        string[] parts = token.Split('.');
        if (parts.Length != 3 || parts[0] != "fb" || parts[1].Length == 0) return null;
        try { return (parts[1], Encoding.UTF8.GetString(Convert.FromHexString(parts[2]))); }
        catch (FormatException) { return null; }
    }

    // "Basic " + base64(":" + token), as SOLTEBEXAccount sends it.
    Customer CustomerFor(string authorization)
    {
        if (authorization == null || !authorization.StartsWith("Basic ")) return null;
        string decoded;
        try { decoded = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6).Trim())); }
        catch (FormatException) { return null; }
        int colon = decoded.IndexOf(':');
        return colon >= 0 && _tokens.TryGetValue(decoded.Substring(colon + 1), out Customer customer) ? customer : null;
    }

    // A 400 naming the first field that is missing or empty, or null.
    static Reply? Missing(Dictionary<string, string> form, params string[] keys)
    {
        string missing = keys.FirstOrDefault(k => !form.TryGetValue(k, out string value) || value.Length == 0);
        return missing == null ? null : Refuse(400, "Missing field: " + missing);
    }

    static object Describe(Customer c)
    {
        return new
        {
            first_name = c.FirstName,
            last_name = "",
            email = c.Email,
            phone_prefix = c.PhonePrefix,
            phone_number = c.PhoneNumber,
            customer_id = c.Id,
            subscription = c.Subscription,
        };
    }

    static Reply Accept(string message, object payload, string token = "") => Envelope(200, true, message, payload, token);

    static Reply Refuse(int status, string message) => Envelope(status, false, message, new { }, "");

    static Reply Envelope(int status, bool success, string message, object payload, string token)
    {
        return (status, JsonSerializer.Serialize(new { status, success, message, payload, token }, JsonOptions));
    }
}
