/*
 * Runs single host processes without a relay to check the menu scenes. The tests cover the back
 * key and exit panel, saved statistics, the promo strip and its data class, remote switches, and
 * scene back navigation. SwitchServer serves fixed JSON on a local port named through
 * CHECK_VALUE_URL and counts requests, so the tests can tell fresh downloads from cached reads.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

public class MenuTests
{
    [Fact]
    public void Main_menu_back_key_shows_the_exit_panel_then_quits()
    {
        using var phone = new GameHost("MainMenu");
        phone.Send("key Escape");
        Assert.Contains("Exit_Panel: active=True", phone.Send("show Exit_Panel"));
        Assert.Contains("Play_Panel: active=False", phone.Send("show Play_Panel"));
        // ResetExitBool clears the first press, so the next Escape reopens the panel without
        // quitting and the one after that quits.
        phone.Send("button MainMenu ResetExitBool");
        phone.Send("key Escape");
        Assert.DoesNotContain("Application.Quit", phone.Log);
        phone.Send("key Escape");
        Assert.Contains("Application.Quit", phone.Log);
    }

    [Fact]
    public void Statistics_panel_shows_the_saved_lifetime_totals()
    {
        // Saved totals feed the panel; accuracy is hits over arrows, so 5 of 10 gives 50%.
        using var phone = new GameHost("MainMenu", null, ("statistics_best_score", "int", "42"), ("total_headshots_count", "int", "7"),
            ("total_arrows_count", "int", "10"), ("total_hits_count", "int", "5"), ("total_kills", "int", "3"), ("total_money_earned", "int", "99"));
        var screen = phone.Send("show");
        Assert.Contains("Best_Score_2: \"Best score: 42\"", screen);
        phone.Send("button MainMenu/Statistic_Panel SetActive true");
        screen = phone.Send("show");
        Assert.Contains("Best_Score: \"Best score: 42\"", screen);
        Assert.Contains("Headshots: \"7\"", screen);
        Assert.Contains("Accuracy: \"50%\"", screen);
        Assert.Contains("Kills: \"3\"", screen);
        Assert.Contains("Money_Earned: \"99\"", screen);
    }

    [Fact]
    public void Promo_strip_moves_card_by_card_turns_at_both_ends_and_drags_snap_to_a_card()
    {
        using var phone = new GameHost("MainMenu");
        // Reads the y part of the strip content's position from the answer.
        string Y() => phone.Send("show Promo/Content").Split("position=(0, ")[1].Split(',')[0];
        var seen = "";
        // After 1.2 seconds the strip steps 190 per card every 3 seconds up to 760, back down to
        // 0, and holds at 0 for one step before turning again.
        phone.Send("wait 1.2");
        for (int i = 0; i < 10; i++) { phone.Send("wait 3"); seen += Y() + " "; }
        Assert.Equal("190 380 570 760 570 380 190 0 0 190 ", seen);
        phone.Send("wait 1");
        // Drags snap to the nearest card. From 190, +240 reaches 430 and snaps to 380; +50 stays
        // at 380; +120 reaches 500 and snaps to 570; -620 stops at 0.
        phone.Send("drag Promo 240");
        Assert.Equal("380", Y());
        phone.Send("drag Promo 50");
        Assert.Equal("380", Y());
        phone.Send("drag Promo 120");
        Assert.Equal("570", Y());
        phone.Send("drag Promo -620");
        Assert.Equal("0", Y());
        phone.Send("button Promo GetName Archers");
        Assert.Contains("Promo_Name: \"Archers\"", phone.Send("show"));
    }

    [Fact]
    public void Promo_entry_reads_its_keys_and_keeps_defaults_for_absent_ones()
    {
        // Keys missing from the JSON leave their fields at their defaults, null for the image URL.
        var ad = Promo.DataAds.CreateFromJSON("{\"NameGame\":\"Archers\",\"VersionImage\":3}");
        Assert.Equal("Archers", ad.NameGame);
        Assert.Equal(3, ad.VersionImage);
        Assert.Null(ad.urlImage);
    }

    /// <summary>A server on this machine that serves the switches and counts the requests.</summary>
    sealed class SwitchServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public int Requests;
        public readonly string Url;

        public SwitchServer(string json)
        {
            // Port 0 makes the system pick a free port, which is released and then reused for the
            // HTTP listener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                    try
                    {
                        // Close makes the blocked GetContext throw; the exception is swallowed,
                        // and IsListening then ends the loop.
                        var context = listener.GetContext();
                        Interlocked.Increment(ref Requests);
                        var body = Encoding.UTF8.GetBytes(json);
                        context.Response.OutputStream.Write(body);
                        context.Response.Close();
                    }
                    catch (HttpListenerException) { }
            }) { IsBackground = true }.Start();
        }

        public void Dispose() => listener.Close();
    }

    /// <summary>
    /// There are two entries, and only the last one's values are expected, so button 1 reads true
    /// although the first entry says false.
    /// </summary>
    const string Switches = "{\"fields\":[{\"SendLogPressButton1\":false},{\"SendLogPressButton1\":true,\"SendLogPressButton2\":false,\"SendLogPressButton4\":true}]}";

    [Fact]
    public void Remote_switches_are_downloaded_cached_and_read_from_the_last_entry()
    {
        using var server = new SwitchServer(Switches);
        using var phone = new GameHost("MainMenu", new[] { ("CHECK_VALUE_URL", server.Url) });
        phone.Send("wait 0.1");
        var switches = phone.Send("show CheckValue");
        Assert.Contains("_is_pressButton1 = True", switches);
        Assert.Contains("_is_pressButton2 = False", switches);
        Assert.Contains("_is_pressButton4 = True", switches);
        // The downloaded text is cached exactly as served. The next check date is saved as a
        // DateTime in binary form, 23.9 to 24 hours ahead.
        Assert.Equal(Switches, File.ReadAllText(Path.Combine(phone.DataPath, "CheckValue.json")));
        var next = DateTime.FromBinary(long.Parse(phone.Send("prefs").Split("DateCheckValue = ")[1].Split('\n')[0]));
        Assert.InRange(next - DateTime.Now, TimeSpan.FromHours(23.9), TimeSpan.FromHours(24));
        Assert.Equal(1, server.Requests);
    }

    [Fact]
    public void Within_the_day_the_cached_switches_are_read_without_download_and_a_broken_file_changes_nothing()
    {
        using var server = new SwitchServer("{}");
        // A next-check date five hours ahead makes the host read the cached file instead of
        // downloading.
        using var phone = new GameHost("Boot", new[] { ("CHECK_VALUE_URL", server.Url) }, ("DateCheckValue", "string", DateTime.Now.AddHours(5).ToBinary().ToString()));
        File.WriteAllText(Path.Combine(phone.DataPath, "CheckValue.json"), Switches);
        phone.Send("load MainMenu");
        phone.Send("wait 0.1");
        Assert.Contains("_is_pressButton4 = True", phone.Send("show CheckValue"));
        // A truncated file leaves the switches read earlier in place, and the server still sees no
        // request.
        File.WriteAllText(Path.Combine(phone.DataPath, "CheckValue.json"), "{\"fields\":[{\"SendLogPressButton4\":fal");
        phone.Send("load MainMenu");
        phone.Send("wait 0.1");
        Assert.Contains("_is_pressButton4 = True", phone.Send("show CheckValue"));
        Assert.Equal(0, server.Requests);
    }

    [Fact]
    public void An_unreachable_switch_server_is_tried_again_a_minute_later()
    {
        // Port 9 is expected to fail: one error is logged by 59 seconds, a second after 60.1, and
        // no check date is saved.
        using var phone = new GameHost("MainMenu", new[] { ("CHECK_VALUE_URL", "http://127.0.0.1:9/CheckValue.json") });
        phone.Send("wait 59");
        Assert.Equal(2, phone.Log.Split("ERROR: value").Length);
        phone.Send("wait 1.1");
        Assert.Equal(3, phone.Log.Split("ERROR: value").Length);
        Assert.DoesNotContain("DateCheckValue", phone.Send("prefs"));
    }

    [Theory]
    [InlineData("Main", "MainMenu")]
    [InlineData("TwoPlayers", "Main")]
    public void Back_key_loads_the_scene_above_behind_the_loading_panel(string scene, string above)
    {
        // Escape shows the loading panel at once, but the scene changes only after 0.02 seconds
        // more.
        using var phone = new GameHost(scene);
        phone.Send("key Escape");
        Assert.Contains("Loading_Panel: active=True", phone.Send("show Loading_Panel"));
        Assert.Contains("scene: " + scene + " ", phone.Send("show"));
        phone.Send("wait 0.02");
        Assert.Contains("scene: " + above + " ", phone.Send("show"));
        Assert.Contains("Loading_Panel: active=False", phone.Send("show Loading_Panel"));
    }

    [Fact]
    public void Shop_back_shows_the_main_panel_and_gives_the_back_key_to_the_level_scene()
    {
        using var phone = new GameHost("level0");
        // In the shop the first Escape returns to the main panel and hides the others, and the
        // second Escape loads Main.
        phone.Send("key Escape");
        Assert.Contains("Main_Panel: active=True", phone.Send("show Main_Panel"));
        foreach (var panel in new[] { "Shop_Coins", "Current_Panel", "Weapons_Slots_Panel" })
            Assert.Contains(panel + ": active=False", phone.Send("show " + panel));
        Assert.Contains("scene: level0 ", phone.Send("show"));
        phone.Send("key Escape");
        phone.Send("wait 0.02");
        Assert.Contains("scene: Main ", phone.Send("show"));
    }
}
