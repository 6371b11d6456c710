// The sign-up form in the editor against the game-server stand-in, started on a free port and
// reached through HTTP_PROXY (newUser.cs keeps its own address).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class NewUserTests
{
    /// <summary>
    /// HTTP_PROXY points the game's requests at the local port, so they reach the server the test
    /// chose. The two taps open the sign-up form, each SwitchTo message moves the typing focus to
    /// the next field, and AcceptNewUserInput submits. The caller owns the returned Game and
    /// disposes it.
    /// </summary>
    static Game SignUp(int port, string name, string email, string repeat)
    {
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + port);
        return new Game().Start("editor").Run("tap 192 44", "tap 512 424", "frames 2", "type " + name, "send newUser SwitchToEmail", "frames 1", "type " + email,
            "send newUser SwitchToRepeatEmail", "frames 1", "type " + repeat, "send newUser AcceptNewUserInput");
    }

    /// <summary>
    /// GameObject.Find returns null for a missing name, so reading the text of an object that is
    /// gone throws.
    /// </summary>
    static string Text(string name) { return GameObject.Find(name).GetComponent<SpriteText>().Text; }

    /// <summary>Runs frames until the request in flight is answered (bounded by the game's own time-out).</summary>
    public static void Answered(Game g, string name, string waiting)
    {
        // This steps one frame at a time, at most 300 times, while the status still shows the
        // waiting text. If it is still waiting after that, the caller's assert fails on the text.
        for (int i = 0; i < 300 && Text(name) == waiting; i++) g.Run("frames 1");
    }

    [Fact]
    public void RegistersANewNameAndLogsIn()
    {
        // Port 0 lets the server take a free port, which SignUp reads from Port.
        using (GameServer server = new GameServer(0))
        using (Game g = SignUp(server.Port, "ann", "ann@mail.org", "ann@mail.org"))
        {
            Answered(g, "newUserStatusText", "Registering user...");
            Assert.Equal("Registered!", Text("newUserStatusText"));
            // Two seconds after "Registered!" the form has closed and the login is stored in
            // PlayerPrefs.
            g.Run("wait 2");
            Assert.Equal(1, PlayerPrefs.GetInt("loggedIn"));
            Assert.Equal("ann", PlayerPrefs.GetString("userName"));
            Assert.Equal("ann@mail.org", PlayerPrefs.GetString("userEmail"));
            Assert.Equal("LOG OUT", Text("loginText"));
            Assert.Null(GameObject.Find("newUser"));
        }
    }

    [Fact]
    public void ATakenNameIsRefusedAndTheFormComesBackToBeCleared()
    {
        using (GameServer server = new GameServer(0))
        {
            // The first sign-up runs in its own Game and is disposed before the second. Both use
            // the same server, so the second meets a name already taken.
            using (Game first = SignUp(server.Port, "bob", "b@mail.org", "b@mail.org")) Answered(first, "newUserStatusText", "Registering user...");
            using (Game g = SignUp(server.Port, "bob", "other@mail.org", "other@mail.org"))
            {
                Answered(g, "newUserStatusText", "Registering user...");
                Assert.Equal("That user name has already been taken.", Text("newUserStatusText"));
                Assert.Equal(0, PlayerPrefs.GetInt("loggedIn"));
                // StartNewUser reopens the form with both fields cleared.
                g.Run("wait 2", "send newUser StartNewUser", "frames 1");
                Assert.Equal("", Text("newUserName"));
                Assert.Equal("", Text("newUserEmail"));
            }
        }
    }

    [Fact]
    public void EmailsThatDifferShowTheMismatchAndSendNothing()
    {
        using (GameServer server = new GameServer(0))
        using (Game g = SignUp(server.Port, "cy", "c@mail.org", "c@mail.com"))
        {
            // With the emails differing, nothing is sent: the status stays empty and the
            // emailsDontMatch object shows.
            g.Run("wait 1");
            Assert.NotNull(GameObject.Find("emailsDontMatch"));
            Assert.Equal("", Text("newUserStatusText"));
            // Switching back to the name field keeps the two letters typed earlier and appends the
            // new one.
            g.Run("send newUser SwitchToUserName", "frames 1", "type z");
            Assert.Equal("cyz", Text("newUserName"));
        }
    }

    [Fact]
    public void AnEmptyNameSendsNothingAndTypingGoesBackToTheName()
    {
        using (GameServer server = new GameServer(0))
        using (Game g = SignUp(server.Port, "", "d@mail.org", "d@mail.org"))
        {
            // With an empty name, one frame later the typing lands in the name field.
            g.Run("frames 1", "type dee", "wait 1");
            Assert.Equal("", Text("newUserStatusText"));
            Assert.Equal("dee", Text("newUserName"));
        }
    }

    /// <summary>A server that answers one request with TEXT (status 200); returns its port.</summary>
    static int Answering(string text)
    {
        // Port 0 on loopback gives a free port that only this machine can reach.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Task.Run(() =>
        {
            using (TcpClient c = listener.AcceptTcpClient())
            {
                StreamReader r = new StreamReader(c.GetStream());
                int length = 0;
                // Header lines are read up to the blank line. Substring(15) drops
                // "Content-Length:", and int.Parse accepts the space left in front of the number.
                for (string line; (line = r.ReadLine()) != "";)
                    if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15));
                // The body is read before replying, so the reply does not arrive while the client
                // is still sending.
                r.ReadBlock(new char[length], 0, length);
                StreamWriter w = new StreamWriter(c.GetStream());
                // The reply carries its length and closes the connection. After this one request
                // the socket and listener are closed.
                w.Write("HTTP/1.1 200 OK\r\nContent-Length: " + text.Length + "\r\nConnection: close\r\n\r\n" + text);
                w.Flush();
            }
            listener.Stop();
        });
        // The port is read right after Start, before the task accepts, so the caller can connect
        // at once.
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    [Fact]
    public void AReplyThatIsNoCodeIsRefusedAndTheFormComesBack()
    {
        // An HTML page is not one of the answers the form expects, and it gets the same message as
        // a taken name.
        using (Game g = SignUp(Answering("<html>Service unavailable</html>"), "fay", "f@mail.org", "f@mail.org"))
        {
            Answered(g, "newUserStatusText", "Registering user...");
            Assert.Equal("That user name has already been taken.", Text("newUserStatusText"));
            g.Run("wait 2");
            Assert.NotNull(GameObject.Find("newUserMenuItems"));
            Assert.Equal(0, PlayerPrefs.GetInt("loggedIn"));
        }
    }

    [Fact]
    public void NoServerShowsCantConnect()
    {
        // The server is disposed before use, leaving its port with no listener, so the connection
        // fails.
        GameServer gone = new GameServer(0);
        gone.Dispose();
        using (Game g = SignUp(gone.Port, "eve", "e@mail.org", "e@mail.org"))
        {
            Answered(g, "newUserStatusText", "Registering user...");
            Assert.Equal("Can't connect to database.", Text("newUserStatusText"));
            g.Run("wait 2");
            Assert.NotNull(GameObject.Find("newUserMenuItems"));
            Assert.Equal(0, PlayerPrefs.GetInt("loggedIn"));
        }
    }
}
