// Stand-in for the game's remote server behind RpcCaller (https://runlb.example/run-PC/runapp/v01/post):
// a small HTTP/1.1 service on 127.0.0.1 that keeps players, scores, contributions, sessions, receipts and
// a tweak table in memory. It takes plain "/path" request targets, proxy-style absolute URLs and proxy
// CONNECT tunnels, in which it speaks TLS as runlb.example with a self-signed certificate kept in the file
// SSL_CERT_FILE names (its key beside it, ".key"), so HTTPS_PROXY=http://127.0.0.1:<port> with the same
// SSL_CERT_FILE points the game at it and has it trust the server. Body: [{"func":F,"args":{..}},..];
// reply: [{"PC"+F:{"result":{..}}},..] in the same order. Days are UTC days of the server clock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

public class RunServer
{
    public const string PATH = "/run-PC/runapp/v01/post";

    private class Player
    {
        public int id;
        public string gamerTag;
        public string jerseyName;
    }

    private class Score
    {
        public int day;
        public int teamId;
        public int playerId;
        public int score;
    }

    private class Contribution
    {
        public int day;
        public int teamId;
        public int playerId;
        public int amount;
        public string uniqueKey;
    }

    // The server clock; a test may replace it to move between days.
    public Func<DateTime> UtcNow = delegate { return DateTime.UtcNow; };
    public Dictionary<string, string> Tweaks = new Dictionary<string, string>();
    public List<Dictionary<string, string>> Sessions = new List<Dictionary<string, string>>();
    public List<Dictionary<string, string>> Receipts = new List<Dictionary<string, string>>();

    private Dictionary<int, Player> mPlayers = new Dictionary<int, Player>();
    private List<Score> mScores = new List<Score>();
    private List<Contribution> mContributions = new List<Contribution>();
    private int mNextPlayerId = 1;
    private readonly object mLock = new object();

    private TcpListener mListener;
    private List<TcpClient> mClients = new List<TcpClient>();

    public int Port
    {
        get { return ((IPEndPoint)mListener.LocalEndpoint).Port; }
    }

    // A JSON object of tweak names to values; values that are not strings keep their JSON text.
    public void LoadTweaks(string path)
    {
        JsonObject table = JsonNode.Parse(File.ReadAllText(path)).AsObject();
        foreach (KeyValuePair<string, JsonNode> entry in table)
        {
            Tweaks[entry.Key] = Text(entry.Value);
        }
    }

    // Port 0 picks a free port (see Port).
    public void Start(int port)
    {
        mListener = new TcpListener(IPAddress.Loopback, port);
        mListener.Start();
        Thread accept = new Thread(AcceptLoop);
        accept.IsBackground = true;
        accept.Start();
    }

    public void Stop()
    {
        mListener.Stop();
        lock (mClients)
        {
            foreach (TcpClient client in mClients)
            {
                client.Close();
            }
            mClients.Clear();
        }
    }

    private void AcceptLoop()
    {
        try
        {
            while (true)
            {
                TcpClient client = mListener.AcceptTcpClient();
                lock (mClients)
                {
                    mClients.Add(client);
                }
                Thread serve = new Thread(delegate() { Serve(client); });
                serve.IsBackground = true;
                serve.Start();
            }
        }
        catch (SocketException)
        {
        }
        catch (ObjectDisposedException)
        {
        }
    }

    // One connection: requests with Content-Length bodies, kept alive unless the client asks to close.
    private void Serve(TcpClient client)
    {
        try
        {
            Stream stream = client.GetStream();
            Stream input = new BufferedStream(stream);
            bool keepAlive = true;
            while (keepAlive)
            {
                string requestLine = ReadLine(input);
                if (string.IsNullOrEmpty(requestLine))
                {
                    break;
                }
                string[] parts = requestLine.Split(' ');
                Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                string line;
                while (!string.IsNullOrEmpty(line = ReadLine(input)))
                {
                    int colon = line.IndexOf(':');
                    if (colon > 0)
                    {
                        headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                    }
                }
                if (line == null)
                {
                    break;
                }
                if (parts[0] == "CONNECT")
                {
                    // The tunnel a proxy opens for https: the request's TLS session runs through it to this server.
                    Write(stream, "HTTP/1.1 200 Connection established\r\n\r\n");
                    SslStream tls = new SslStream(stream);
                    tls.AuthenticateAsServer(Certificate());
                    stream = tls;
                    input = new BufferedStream(tls);
                    continue;
                }

                string value;
                if (headers.TryGetValue("Expect", out value) && value.ToLowerInvariant() == "100-continue")
                {
                    Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                }
                int length = headers.TryGetValue("Content-Length", out value) ? int.Parse(value) : 0;
                byte[] body = new byte[length];
                int read = 0;
                while (read < length)
                {
                    int n = input.Read(body, read, length - read);
                    if (n <= 0)
                    {
                        return;
                    }
                    read += n;
                }

                string connection = headers.TryGetValue("Connection", out value) ? value.ToLowerInvariant() : headers.TryGetValue("Proxy-Connection", out value) ? value.ToLowerInvariant() : "";
                keepAlive = parts.Length > 2 && (parts[2] == "HTTP/1.1" ? connection != "close" : connection == "keep-alive");

                string status = "200 OK";
                string reply;
                if (parts.Length < 2 || parts[0] != "POST" || PathOf(parts[1]) != PATH)
                {
                    status = "404 Not Found";
                    reply = "no such function path: " + requestLine;
                }
                else
                {
                    try
                    {
                        reply = Handle(Encoding.UTF8.GetString(body), headers);
                    }
                    catch (Exception e)
                    {
                        status = "400 Bad Request";
                        reply = e.Message;
                        Console.WriteLine("[server] bad request: " + e.Message);
                    }
                }
                byte[] replyBytes = Encoding.UTF8.GetBytes(reply);
                Write(stream, "HTTP/1.1 " + status + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + replyBytes.Length +
                              "\r\nConnection: " + (keepAlive ? "keep-alive" : "close") + "\r\n\r\n");
                stream.Write(replyBytes, 0, replyBytes.Length);
            }
        }
        catch (Exception)
        {
            // the client went away or the server stopped
        }
        finally
        {
            client.Close();
            lock (mClients)
            {
                mClients.Remove(client);
            }
        }
    }

    private static X509Certificate2 sCertificate;

    // The certificate of runlb.example in SSL_CERT_FILE and its key: made on the first call when they are not there,
    // and read once a process.
    private static X509Certificate2 Certificate()
    {
        lock (typeof(RunServer))
        {
            if (sCertificate != null)
            {
                return sCertificate;
            }
            string file = Environment.GetEnvironmentVariable("SSL_CERT_FILE");
            if (!File.Exists(file) || !File.Exists(file + ".key"))
            {
                CertificateRequest request = new CertificateRequest("CN=runlb.example", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
                names.AddDnsName("runlb.example");
                request.CertificateExtensions.Add(names.Build());
                X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(5));
                File.WriteAllText(file + ".key", made.GetRSAPrivateKey().ExportPkcs8PrivateKeyPem());
                File.WriteAllText(file, made.ExportCertificatePem());
            }
            sCertificate = X509Certificate2.CreateFromPemFile(file, file + ".key");
            return sCertificate;
        }
    }

    private static string ReadLine(Stream input)
    {
        StringBuilder line = new StringBuilder();
        int b;
        while ((b = input.ReadByte()) != '\n')
        {
            if (b < 0)
            {
                return null;
            }
            if (b != '\r')
            {
                line.Append((char)b);
            }
        }
        return line.ToString();
    }

    private static void Write(Stream stream, string text)
    {
        byte[] bytes = Encoding.ASCII.GetBytes(text);
        stream.Write(bytes, 0, bytes.Length);
    }

    // "http://host:port/path?query" (proxy form) or "/path?query" -> "/path"
    private static string PathOf(string target)
    {
        int scheme = target.IndexOf("://");
        if (scheme >= 0)
        {
            int slash = target.IndexOf('/', scheme + 3);
            target = slash >= 0 ? target.Substring(slash) : "/";
        }
        int query = target.IndexOf('?');
        return query >= 0 ? target.Substring(0, query) : target;
    }

    private string Handle(string body, Dictionary<string, string> headers)
    {
        JsonArray calls = JsonNode.Parse(body).AsArray();
        JsonArray replies = new JsonArray();
        lock (mLock)
        {
            foreach (JsonNode call in calls)
            {
                string func = (string)call["func"];
                Dictionary<string, string> args = new Dictionary<string, string>();
                JsonObject argsObject = call["args"] as JsonObject;
                if (argsObject != null)
                {
                    foreach (KeyValuePair<string, JsonNode> entry in argsObject)
                    {
                        args[entry.Key] = Text(entry.Value);
                    }
                }
                Console.WriteLine("[server] " + func + " " + (argsObject != null ? argsObject.ToJsonString() : "{}"));

                JsonObject result = Call(func, args, headers);
                JsonObject wrapped = new JsonObject();
                wrapped["result"] = result;
                JsonObject reply = new JsonObject();
                reply["PC" + func] = wrapped;
                replies.Add(reply);
            }
        }
        return replies.ToJsonString();
    }

    private JsonObject Call(string func, Dictionary<string, string> args, Dictionary<string, string> headers)
    {
        JsonObject result = new JsonObject();
        int today = Today();
        switch (func)
        {
        case "gmt":
            result["gmt"] = (long)(UtcNow() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            break;

        case "getPlayerId":
        {
            // A device that already holds an id sends it in its header and keeps it.
            string header;
            Player player = null;
            if (headers.TryGetValue("X-Sollevia-PLAYER-Id", out header))
            {
                player = GetPlayer(Int(header));
            }
            if (player == null)
            {
                player = GetPlayer(mNextPlayerId);
            }
            result["playerId"] = player.id;
            result["gamerTag"] = player.gamerTag;
            break;
        }

        case "getTweakTable":
            // No "content" when the table is empty, so the game falls back to its stored table.
            if (Tweaks.Count > 0)
            {
                JsonObject content = new JsonObject();
                foreach (KeyValuePair<string, string> tweak in Tweaks)
                {
                    content[tweak.Key] = tweak.Value;
                }
                result["content"] = content;
            }
            break;

        case "logSession":
            Sessions.Add(args);
            result["sessionId"] = Arg(args, "sessionId");
            break;

        case "verifyReceipt":
            Receipts.Add(args);
            result["productId"] = Arg(args, "productId");
            break;

        case "setHighScore":
        {
            int playerId = Int(Arg(args, "playerId"));
            int teamId = Int(Arg(args, "teamId"));
            int score = Int(Arg(args, "score"));
            GetPlayer(playerId);
            Score best = mScores.FirstOrDefault(s => s.day == today && s.teamId == teamId && s.playerId == playerId);
            if (best == null)
            {
                best = new Score { day = today, teamId = teamId, playerId = playerId, score = score };
                mScores.Add(best);
            }
            best.score = Math.Max(best.score, score);
            result["score"] = best.score;
            break;
        }

        case "getBestScore":
        {
            int playerId = Int(Arg(args, "playerId"));
            int teamId = Int(Arg(args, "teamId"));
            int day = today - Int(Arg(args, "daysAgo"));
            JsonObject playerInfo = PlayerEntry(Board(day, teamId), playerId);
            playerInfo["teamId"] = teamId;
            playerInfo["endTime"] = (long)(day + 1) * 86400;
            result["playerInfo"] = playerInfo;
            break;
        }

        case "getHighScores":
        {
            int playerId = Int(Arg(args, "playerId"));
            int teamId = Int(Arg(args, "teamId"));
            string maxResult = Arg(args, "maxResult");
            int max = maxResult != null ? Int(maxResult) : int.MaxValue;
            List<Score> board = Board(today - Int(Arg(args, "daysAgo")), teamId);
            JsonArray scores = new JsonArray();
            for (int i = 0; i < board.Count && i < max; i++)
            {
                scores.Add(Entry(board[i], i + 1));
            }
            result["teamId"] = teamId;
            result["scores"] = scores;
            result["playerInfo"] = PlayerEntry(board, playerId);
            break;
        }

        case "getTeamScoreDaily":
        case "getTeamScoreWeekly":
        case "getTeamScoreSeasonal":
        {
            // Daily: the day daysAgo back; weekly: the Monday-to-Sunday week holding that day; seasonal: all held.
            int day = today - Int(Arg(args, "daysAgo"));
            Func<int, bool> inPeriod = delegate(int d) { return d == day; };
            if (func == "getTeamScoreWeekly")
            {
                inPeriod = delegate(int d) { return Week(d) == Week(day); };
            }
            else if (func == "getTeamScoreSeasonal")
            {
                inPeriod = delegate(int d) { return true; };
            }
            Dictionary<int, long> totals = new Dictionary<int, long>();
            foreach (Score s in mScores.Where(s => inPeriod(s.day)))
            {
                totals[s.teamId] = (totals.ContainsKey(s.teamId) ? totals[s.teamId] : 0) + s.score;
            }
            foreach (Contribution c in mContributions.Where(c => inPeriod(c.day)))
            {
                totals[c.teamId] = (totals.ContainsKey(c.teamId) ? totals[c.teamId] : 0) + c.amount;
            }
            // Team 0 is no team (the players who picked none): it is neither totalled nor ranked.
            totals.Remove(0);
            JsonArray teamScores = new JsonArray();
            int rank = 1;
            foreach (KeyValuePair<int, long> team in totals.OrderByDescending(t => t.Value).ThenBy(t => t.Key))
            {
                JsonObject entry = new JsonObject();
                entry["teamId"] = team.Key;
                entry["rank"] = rank++;
                entry["score"] = team.Value;
                teamScores.Add(entry);
            }
            result["teamScores"] = teamScores;
            break;
        }

        case "setTeamContribution":
        {
            // A repeated uniqueKey from the same player is counted once.
            int playerId = Int(Arg(args, "playerId"));
            int teamId = Int(Arg(args, "teamId"));
            string uniqueKey = Arg(args, "uniqueKey");
            if (!mContributions.Any(c => c.playerId == playerId && uniqueKey != null && c.uniqueKey == uniqueKey))
            {
                mContributions.Add(new Contribution { day = today, teamId = teamId, playerId = playerId, amount = Int(Arg(args, "amount")), uniqueKey = uniqueKey });
            }
            result["teamId"] = teamId;
            result["contribution"] = mContributions.Where(c => c.day == today && c.teamId == teamId).Sum(c => (long)c.amount);
            break;
        }

        case "setGamerTag":
        case "setJerseyName":
        {
            // A refused name comes back as its reason in "content"; an accepted one echoes the name.
            string attribute = func == "setGamerTag" ? "gamerTag" : "jerseyName";
            string name = Arg(args, attribute);
            Player player = GetPlayer(Int(Arg(args, "playerId")));
            if (string.IsNullOrWhiteSpace(name))
            {
                result["content"] = "The name cannot be empty.";
            }
            else if (player == null)
            {
                result["content"] = "Unknown player.";
            }
            else
            {
                if (attribute == "gamerTag")
                {
                    player.gamerTag = name;
                }
                else
                {
                    player.jerseyName = name;
                }
                result[attribute] = name;
            }
            break;
        }

        default:
            Console.WriteLine("[server] unknown function " + func);
            break;
        }
        return result;
    }

    // The player with this id, made on first sight (ids below 1 are no player).
    private Player GetPlayer(int id)
    {
        if (id < 1)
        {
            return null;
        }
        Player player;
        if (!mPlayers.TryGetValue(id, out player))
        {
            player = new Player { id = id, gamerTag = "Player" + id };
            mPlayers[id] = player;
            mNextPlayerId = Math.Max(mNextPlayerId, id + 1);
        }
        return player;
    }

    // A team's scores on one day, best first.
    private List<Score> Board(int day, int teamId)
    {
        return mScores.Where(s => s.day == day && s.teamId == teamId).OrderByDescending(s => s.score).ThenBy(s => s.playerId).ToList();
    }

    private JsonObject Entry(Score score, int rank)
    {
        Player player;
        JsonObject entry = new JsonObject();
        entry["name"] = mPlayers.TryGetValue(score.playerId, out player) ? player.gamerTag : "Player" + score.playerId;
        entry["rank"] = rank;
        entry["score"] = score.score;
        return entry;
    }

    // The player's place on the board; one without a score there is named "name" with rank and score 0.
    private JsonObject PlayerEntry(List<Score> board, int playerId)
    {
        int index = board.FindIndex(s => s.playerId == playerId);
        if (index < 0)
        {
            JsonObject none = new JsonObject();
            none["name"] = "name";
            none["rank"] = 0;
            none["score"] = 0;
            return none;
        }
        return Entry(board[index], index + 1);
    }

    private int Today()
    {
        return (int)((UtcNow() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds / 86400);
    }

    // Day 0 (1970-01-01) was a Thursday; weeks start on Monday.
    private static int Week(int day)
    {
        return (day + 3) / 7;
    }

    private static string Arg(Dictionary<string, string> args, string key)
    {
        string value;
        return args.TryGetValue(key, out value) ? value : null;
    }

    private static int Int(string text)
    {
        int value;
        int.TryParse(text, out value);
        return value;
    }

    private static string Text(JsonNode node)
    {
        if (node == null)
        {
            return null;
        }
        return node.GetValueKind() == JsonValueKind.String ? (string)node : node.ToJsonString();
    }
}
