// The scenes of the game, built in code: the objects, the scripts from src/ on them and the
// inspector wiring between them. Engine scene files are not written.
using UnityEngine;
using static Build;

static class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("Boot", Persistent);
        EngineHost.RegisterScene("Init", Init);
        EngineHost.RegisterScene("MainMenu", MainMenuScene);
        EngineHost.RegisterScene("level0", Level0);
        EngineHost.RegisterScene("Main", Lobby);
        EngineHost.RegisterScene("TwoPlayers", TwoPlayers);
        EngineHost.RegisterScene("MainGame_2", Match);
    }

    /// <summary>The objects that the start screen creates and that live through every scene.</summary>
    static void Persistent()
    {
        var loader = Obj("SELNONO_ScenesLoader").AddComponent<SELNONO_ScenesLoader>();
        loader.loading_panel = Obj("Loading_Panel", loader.gameObject, false);
        Label("Loading_Text", loader.loading_panel, "Loading...");

        Obj("MultiplayerController").AddComponent<MultiplayerController>();
        Obj("My_GoogleAnalytics").AddComponent<My_GoogleAnalytics>();
        Obj("Game_Sound_Controller").AddComponent<Game_Sound_Controller>();

        var canvas = Obj("Canvas_Invitation");
        var invitation = canvas.AddComponent<Canvas_Invitation_Controller>();
        canvas.AddComponent<AudioSource>().clip = Clip("invitation");
        invitation.start_pos = new Vector2(0, 1500);
        invitation.def_someone_photo = Art("someone_photo");
        invitation.panel_1 = (RectTransform)Obj("Panel_Invitation", canvas, true, 0, 1500).transform;
        Set(invitation, "someone_text", Label("Someone_Text", invitation.panel_1.gameObject));
        Set(invitation, "someone_photo", Picture("Someone_Photo", invitation.panel_1.gameObject));
        invitation.panel_2 = (RectTransform)Obj("Panel_More_Invitations", canvas, true, 0, 1500).transform;
        Set(invitation, "Panel_More_inv", invitation.panel_2.gameObject);
        Set(invitation, "more_someone_text", Label("More_Someone_Text", invitation.panel_2.gameObject));
        Set(invitation, "Wait_plashka", Obj("Wait_plashka", canvas, false));
        Set(invitation, "Panel_Blocker", Obj("Panel_Blocker", canvas, false));
    }

    /// <summary>The start screen.</summary>
    static void Init()
    {
        Camera();
        Persistent();
        Obj("Init_Controller").AddComponent<Init_Controller>();
        Picture("Start_Screen", null);
    }

    /// <summary>The main menu: its panels, the statistics, the promo card strip and the remote switches.</summary>
    static void MainMenuScene()
    {
        Camera();
        var menu = Obj("MainMenu");
        menu.AddComponent<MainMenu>();
        var exit = menu.AddComponent<ExitScript2>();
        exit.PlayPanel = Obj("Play_Panel", menu);
        exit.InfoPanel = Obj("Info_Panel", menu, false);
        exit.SettingsPanel = Obj("Settings_Panel", menu, false);
        exit.ExitPanel = Obj("Exit_Panel", menu, false);
        exit.StatisticPanel = Obj("Statistic_Panel", menu, false);

        var statistics = menu.AddComponent<MainMenuStatistics>();
        var panel = exit.StatisticPanel;
        statistics.best_score = Label("Best_Score", panel);
        statistics.best_score_2 = Label("Best_Score_2", exit.PlayPanel);
        statistics.headshots = Label("Headshots", panel);
        statistics.headshots_combo = Label("Headshots_Combo", panel);
        statistics.apples = Label("Apples", panel);
        statistics.arrows = Label("Arrows", panel);
        statistics.accuracy = Label("Accuracy", panel);
        statistics.kills = Label("Kills", panel);
        statistics.deaths = Label("Deaths", panel);
        statistics.money_earned = Label("Money_Earned", panel);

        var check = menu.AddComponent<CheckValue>();
        check.UrlJson = System.Environment.GetEnvironmentVariable("CHECK_VALUE_URL") ?? string.Empty;

        var promo = Obj("Promo", exit.PlayPanel);
        var strip = promo.AddComponent<contentController>();
        strip.drag_trigger = promo.AddComponent<ResetTimerAmination>();
        strip.content = Obj("Content", promo);
        strip.countImage = 5;
        for (int i = 0; i < strip.countImage; i++) Picture("Card_" + (i + 1), strip.content).transform.localPosition = new Vector3(0, -190 * i, 0);
        promo.AddComponent<NamesGame>().textGame = Label("Promo_Name", promo);
    }

    /// <summary>The level and weapon shop, shown here with its shop panels open.</summary>
    static void Level0()
    {
        Camera();
        var back = Obj("ExitScript").AddComponent<ExitScript>();
        back.enabled = false;
        var shop = Obj("Shop").AddComponent<ExitScriptFromShop>();
        shop.exit_script = back;
        shop.MainPanel = Obj("Main_Panel", null, false);
        shop.ShopCoins = Obj("Shop_Coins", null, true);
        shop.CurrentPanel = Obj("Current_Panel", null, true);
        shop.Weapons_slots_panel = Obj("Weapons_Slots_Panel", null, true);
    }

    /// <summary>The online lobby: the play-mode panel, and the connect panel with its waiting and failure states.</summary>
    static void Lobby()
    {
        Camera();
        Obj("ExitScript").AddComponent<ExitScript>();
        var ui = Obj("Main_UI").AddComponent<Main_UI_Button_Controller>();
        Set(ui, "Settings_panel", Obj("Settings_panel", ui.gameObject));
        Set(ui, "Pane_Wait", Obj("Pane_Wait", ui.gameObject, false));
        var connect = Obj("Panel_Connect", ui.gameObject, false);
        Set(ui, "Panel_Connect", connect);
        Set(ui, "Panel_background", connect.AddComponent<UnityEngine.UI.Image>());
        foreach (var name in new[] { "Button_Find_Friend", "Progress_Prog", "Button_OK" }) Set(ui, name, Obj(name, connect, false));
        foreach (var name in new[] { "Button_Show_invi", "Button_Create_inv" }) Set(ui, name, Picture(name, connect, false).gameObject);
        Set(ui, "Text_Connec_failed", Label("Text_Connec_failed", connect, "", false).gameObject);
        Set(ui, "sp_panel_3_button", Art("panel_3_button"));
        Set(ui, "sp_panel_waite_connect", Art("panel_wait_connect"));
        Set(ui, "sp_panel_faild_ok", Art("panel_failed_ok"));
    }

    /// <summary>The online match.</summary>
    static void Match()
    {
        Camera();
    }

    /// <summary>The local two-player mode.</summary>
    static void TwoPlayers()
    {
        Camera();
        Obj("ExitScript").AddComponent<ExitScript>();
    }
}
