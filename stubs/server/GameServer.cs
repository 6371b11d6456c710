// Stand-in for the game's web server (its PHP pages): a small HTTP server on 127.0.0.1 that keeps
// the users signed up (newUser.php) and serves the user-level list (userLevels.php). The game
// reaches it through HTTP_PROXY=http://127.0.0.1:PORT; it answers by the request's path.
// Run: dotnet run --project stubs/server [-- PORT [LEVELS_FILE]] (PORT 8931 by default)
// A levels file holds one level a line: UserLevelFields' fields in its constructor's order, "|"
// between them (lid|author|difficulty|difficultyVotes|downloads|flag|levelData|name|ranking|rankingVotes|created).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class GameServer : IDisposable
{
    public const string CheckKey = "CHECK_KEY_PLACEHOLDER";
    readonly TcpListener listener;
    readonly HashSet<string> users = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    public readonly List<string> levels = new List<string>();

    /// <summary>Listens on 127.0.0.1:port (0 picks a free port).</summary>
    public GameServer(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(Accept);
    }

    public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

    public static void Main(string[] args)
    {
        GameServer s = new GameServer(args.Length > 0 ? int.Parse(args[0]) : 8931);
        if (args.Length > 1) foreach (string line in File.ReadAllLines(args[1])) if (line.Trim() != "") s.levels.Add(line.Trim());
        Console.WriteLine("game server on 127.0.0.1:" + s.Port + ", " + s.levels.Count + " user levels");
        Thread.Sleep(Timeout.Infinite);
    }

    async Task Accept()
    {
        while (true)
        {
            TcpClient c;
            try { c = await listener.AcceptTcpClientAsync(); } catch { return; }
            _ = Task.Run(() => Serve(c));
        }
    }

    void Serve(TcpClient c)
    {
        using (c)
        using (NetworkStream s = c.GetStream())
        {
            StreamReader r = new StreamReader(s, Encoding.ASCII);
            string[] request = (r.ReadLine() ?? "").Split(' ');
            if (request.Length < 2) return;
            int length = 0;
            string line;
            while (!string.IsNullOrEmpty(line = r.ReadLine()))
                if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
            char[] body = new char[length];
            r.ReadBlock(body, 0, length);
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in new string(body).Split('&'))
            {
                string[] kv = pair.Split('=');
                if (kv.Length == 2) form[WebUtility.UrlDecode(kv[0])] = WebUtility.UrlDecode(kv[1]);
            }
            string path = request[1].StartsWith("http") ? new Uri(request[1]).AbsolutePath : request[1].Split('?')[0];
            string answer = Answer(path.Substring(path.LastIndexOf('/') + 1), form);
            byte[] text = Encoding.UTF8.GetBytes(answer ?? "not found");
            byte[] head = Encoding.ASCII.GetBytes((answer == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") +
                "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + text.Length + "\r\nConnection: close\r\n\r\n");
            s.Write(head, 0, head.Length);
            s.Write(text, 0, text.Length);
        }
    }

    // A wrong check key answers 0; newUser.php answers 1 registered, 2 the name is taken.
    string Answer(string page, Dictionary<string, string> form)
    {
        string check, user;
        form.TryGetValue("check", out check);
        form.TryGetValue("user", out user);
        if (page != "newUser.php" && page != "userLevels.php") return null;
        if (check != CheckKey) return "0";
        if (page == "newUser.php") lock (users) return users.Add(user ?? "") ? "1" : "2";
        lock (levels) return string.Join("\n", levels);
    }

    public void Dispose() { listener.Stop(); }
}
