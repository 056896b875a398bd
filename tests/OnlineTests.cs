using System;
using System.Net;
using System.Net.Sockets;
using Xunit;

/// <summary>Each test has its own Play Games relay; each phone is a host on it.</summary>
public abstract class OnlineTests : IDisposable
{
    protected readonly int port = FreePort();
    protected readonly Relay relay;

    protected OnlineTests() => relay = new Relay(port);
    public void Dispose() => relay.Stop();

    static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    protected GameHost Phone(string name, string scene = "Main", params (string, string, string)[] prefs) =>
        new GameHost(scene, new[] { ("PLAY_GAMES_RELAY_PORT", port.ToString()), ("PLAY_GAMES_PLAYER_NAME", name) }, prefs);

    protected static void SignIn(GameHost phone)
    {
        phone.Send("button Main_UI Button_Click_Multiplaer");
        Assert.Contains("Button_Find_Friend: active=True", phone.Until("show Button_Find_Friend", "active=True"));
    }

    /// <summary>Two phones that found each other: the first plays the left side.</summary>
    protected (GameHost left, GameHost right) Match(string leftName = "Alice", string rightName = "Bob")
    {
        var left = Phone(leftName);
        var right = Phone(rightName);
        foreach (var phone in new[] { left, right })
        {
            SignIn(phone);
            phone.Send("button Main_UI Button_Click_Find_Opponent");
            System.Threading.Thread.Sleep(50);
        }
        left.Until("show", "scene: MainGame_2");
        right.Until("show", "scene: MainGame_2");
        return (left, right);
    }

    /// <summary>Time passes on both phones, in turns, so that each hears the other.</summary>
    protected static void Both(GameHost a, GameHost b, float seconds)
    {
        for (float t = 0; t < seconds - 0.01f; t += 0.25f)
        {
            a.Send("wait 0.25");
            b.Send("wait 0.25");
            System.Threading.Thread.Sleep(5);
        }
    }
}
