// Stand-in for the Google Play Games servers (not rebuilt): a small relay on loopback that the
// Play Games stand-in's clients talk to, one tab-separated line a message. It keeps the signed-in
// players, pairs two quick-match players, hands an invitation to every other signed-in player,
// forwards a room's messages in order and tells a player when the other one leaves.
// Start: dotnet run --project stubs/PlayGamesRelay [PORT]   (default: PLAY_GAMES_RELAY_PORT or 7770)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public sealed class Relay
{
    sealed class Client
    {
        public string Id = "", Name = "";
        public StreamWriter Writer;
        public Client Peer;
        public bool SignedIn;
        public void Send(params string[] fields) { lock (this) Writer.WriteLine(string.Join("\t", fields)); }
    }

    readonly TcpListener listener;
    readonly List<Client> clients = new List<Client>();
    readonly Dictionary<string, Client> invitations = new Dictionary<string, Client>();
    readonly Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();
    Client waiting;
    int nextInvitation;

    public Relay(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : int.Parse(Environment.GetEnvironmentVariable("PLAY_GAMES_RELAY_PORT") ?? "7770");
        new Relay(port);
        Console.WriteLine("Play Games relay on 127.0.0.1:" + port);
        Thread.Sleep(Timeout.Infinite);
    }

    public void Stop() => listener.Stop();

    void Accept()
    {
        try
        {
            while (true)
            {
                var socket = listener.AcceptTcpClient();
                new Thread(() => Serve(socket)) { IsBackground = true }.Start();
            }
        }
        catch (SocketException) { }
    }

    void Serve(TcpClient socket)
    {
        var stream = socket.GetStream();
        var client = new Client { Writer = new StreamWriter(stream) { AutoFlush = true } };
        lock (clients) clients.Add(client);
        try
        {
            var reader = new StreamReader(stream);
            for (string line; (line = reader.ReadLine()) != null;)
                lock (clients) Handle(client, line.Split('\t'));
        }
        catch (IOException) { }
        lock (clients)
        {
            Leave(client);
            clients.Remove(client);
        }
    }

    void Handle(Client c, string[] m)
    {
        switch (m[0])
        {
            case "SIGNIN":
                c.Id = m[1];
                c.Name = m[2];
                c.SignedIn = true;
                c.Send("SIGNEDIN");
                break;
            case "QUICK":
                if (waiting != null && waiting != c) Pair(waiting, c);
                else waiting = c;
                break;
            case "INVITE":
                string id = "inv" + ++nextInvitation;
                invitations[id] = c;
                foreach (var other in clients.Where(o => o.SignedIn && o != c)) other.Send("INVITATION", id, c.Id, c.Name);
                break;
            case "ACCEPT":
                if (invitations.Remove(m[1], out var inviter) && inviter.Peer == null && clients.Contains(inviter)) Pair(inviter, c);
                else c.Send("FAILED");
                break;
            case "DECLINE":
                if (invitations.Remove(m[1], out var declined)) declined.Send("FAILED");
                break;
            case "SEND":
                c.Peer?.Send("MSG", c.Id, m[1]);
                break;
            case "LEAVE":
                Leave(c);
                break;
            // Each reported score is appended to a list under its leaderboard id, and nothing here
            // reads it back, unlike Play Games, which keeps each player's best score on a
            // leaderboard and shows it in the leaderboard view.
            case "SCORE":
                if (!boards.TryGetValue(m[1], out var scores)) boards[m[1]] = scores = new List<long>();
                scores.Add(long.Parse(m[2]));
                break;
        }
    }

    void Pair(Client first, Client second)
    {
        if (waiting == first || waiting == second) waiting = null;
        first.Peer = second;
        second.Peer = first;
        foreach (var p in new[] { first, second }) p.Send("ROOM", first.Id, first.Name, second.Id, second.Name);
    }

    void Leave(Client c)
    {
        if (waiting == c) waiting = null;
        foreach (var inv in invitations.Where(i => i.Value == c).ToList()) invitations.Remove(inv.Key);
        if (c.Peer == null) return;
        c.Peer.Send("LEFT", c.Id);
        c.Peer.Peer = null;
        c.Peer = null;
    }
}
