// Stand-in for the Google Play Games plug-in (a game server, not rebuilt). Sign-in succeeds as the
// local player, whose name and id come from PLAY_GAMES_PLAYER_NAME and PLAY_GAMES_PLAYER_ID, once
// the relay (stubs/PlayGamesRelay, on 127.0.0.1 at PLAY_GAMES_RELAY_PORT, default 7770) answers;
// with no relay running, sign-in fails. Real-time rooms, invitations, messages and leaderboard
// scores go through the relay. Callbacks reach the game on the main thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
        public string InvitationId;
        public Participant Inviter;
    }

    public interface IRoomListener
    {
        void OnRoomConnected(bool success);
        void OnParticipantLeft(Participant participant);
        void OnRealTimeMessageReceived(string senderId, byte[] data);
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        static string Setting(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;
        public readonly string LocalUserName = Setting("PLAY_GAMES_PLAYER_NAME", "Player");
        public string LocalUserId => Setting("PLAY_GAMES_PLAYER_ID", LocalUserName);
        public bool IsAuthenticated { get; private set; }

        /// <summary>Called on the main thread for each invitation from another player.</summary>
        public Action<Invitation> OnInvitationReceived;

        StreamWriter writer;
        IRoomListener listener;
        Action<bool> signedIn;
        readonly List<Participant> participants = new List<Participant>();

        public void Authenticate(Action<bool> callback)
        {
            signedIn = callback;
            MainThread.Ensure();
            try
            {
                var socket = new TcpClient("127.0.0.1", int.Parse(Setting("PLAY_GAMES_RELAY_PORT", "7770")));
                writer = new StreamWriter(socket.GetStream()) { AutoFlush = true };
                var reader = new StreamReader(socket.GetStream());
                new Thread(() => Read(reader)) { IsBackground = true }.Start();
                Send("SIGNIN", LocalUserId, LocalUserName);
            }
            catch (SocketException)
            {
                MainThread.Post(() => callback(false));
            }
        }

        void Read(StreamReader reader)
        {
            try
            {
                for (string line; (line = reader.ReadLine()) != null;)
                {
                    var m = line.Split('\t');
                    MainThread.Post(() => Receive(m));
                }
            }
            catch (IOException) { }
        }

        void Receive(string[] m)
        {
            switch (m[0])
            {
                case "SIGNEDIN":
                    IsAuthenticated = true;
                    signedIn?.Invoke(true);
                    break;
                case "INVITATION":
                    OnInvitationReceived?.Invoke(new Invitation { InvitationId = m[1], Inviter = new Participant(m[2], m[3]) });
                    break;
                case "ROOM":
                    participants.Clear();
                    // A room here always holds exactly the two players the relay paired, while the
                    // plug-in's real-time rooms could hold more than two participants.
                    participants.Add(new Participant(m[1], m[2]));
                    participants.Add(new Participant(m[3], m[4]));
                    listener?.OnRoomConnected(true);
                    break;
                case "FAILED":
                    listener?.OnRoomConnected(false);
                    break;
                case "MSG":
                    listener?.OnRealTimeMessageReceived(m[1], Convert.FromBase64String(m[2]));
                    break;
                case "LEFT":
                    var left = participants.Find(p => p.ParticipantId == m[1]);
                    participants.Clear();
                    listener?.OnParticipantLeft(left);
                    break;
            }
        }

        void Send(params string[] fields)
        {
            try { writer?.WriteLine(string.Join("\t", fields)); }
            catch (IOException) { }
        }

        public void CreateQuickGame(IRoomListener roomListener) { listener = roomListener; Send("QUICK"); }
        /// <summary>There are no friend lists: the invitation goes to every other signed-in player.</summary>
        public void CreateWithInvitation(IRoomListener roomListener) { listener = roomListener; Send("INVITE"); }
        public void AcceptInvitation(string invitationId, IRoomListener roomListener) { listener = roomListener; Send("ACCEPT", invitationId); }
        public void DeclineInvitation(string invitationId) => Send("DECLINE", invitationId);
        /// <summary>
        /// Takes no reliable flag, unlike the plug-in's SendMessageToAll(bool reliable, byte[]
        /// data). Each message goes over the relay's TCP connection, so it arrives in order or not
        /// at all.
        /// </summary>
        public void SendMessageToAll(byte[] data) => Send("SEND", Convert.ToBase64String(data));
        public List<Participant> GetConnectedParticipants() => new List<Participant>(participants);
        public Participant GetSelf() => new Participant(LocalUserId, LocalUserName);
        public void LeaveRoom() { participants.Clear(); Send("LEAVE"); }
        /// <summary>
        /// Takes no callback, unlike the plug-in's ReportScore(long, string, Action&lt;bool&gt;),
        /// so the game never hears whether the score was recorded.
        /// </summary>
        public void ReportScore(long score, string board)
        {
            Debug.Log("Play Games: score " + score + " reported to " + board);
            Send("SCORE", board, score.ToString());
        }
    }

    /// <summary>Runs the network's callbacks in the frame loop, on the main thread.</summary>
    public class MainThread : MonoBehaviour
    {
        static readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
        static MainThread instance;

        internal static void Post(Action action) => queue.Enqueue(action);

        /// <summary>Made on the main thread, before any callback can come.</summary>
        internal static void Ensure()
        {
            if (instance) return;
            var go = new GameObject("[PlayGames]");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<MainThread>();
        }

        void Update()
        {
            while (queue.TryDequeue(out var action)) action();
        }
    }
}
