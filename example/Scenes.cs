// The scenes of the game, built in code: the objects, the scripts from src/ on them and the
// inspector wiring between them. Engine scene files are not written.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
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
        EngineHost.RegisterScene("level1", Level1);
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

    /// <summary>A blank effect prefab (particles, blood, hit flash).</summary>
    static T Effect<T>(string name) where T : Component => EngineHost.MakePrefab(Obj(name)).AddComponent<T>();

    /// <summary>The arrow: it flies blade first; the line from its tail to its point finds the part it hit.</summary>
    static GameObject ArrowPrefab(float mass = 1, float gravityScale = 1)
    {
        var arrow = Obj("Arrow");
        var controller = arrow.AddComponent<ArrowController>();
        controller.bulletRigidbody = arrow.AddComponent<Rigidbody2D>();
        (controller.bulletRigidbody.mass, controller.bulletRigidbody.gravityScale) = (mass, gravityScale);
        controller.isFollowTrajectory = true;
        controller.blade = Obj("Blade", arrow, true, 1.5f).transform;
        controller.blade.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        controller.blade_spr_rnd = controller.blade.gameObject.AddComponent<SpriteRenderer>();
        controller.point = Obj("Point", arrow, true, 2f).transform;
        controller.mini_explosion = Effect<Transform>("mini_explosion").gameObject;
        return EngineHost.MakePrefab(arrow);
    }

    /// <summary>
    /// The arms of an archer: the drawing arm with its hand and the held arrow, the bow arm with
    /// the bow, its string and its point. Each moving part has a body that setup readies.
    /// </summary>
    static (Transform R_arm, Transform L_arm, Transform R_arm_part, Transform L_arm_part, Transform head, Transform bow, Transform bow_point,
        SpriteRenderer spr, LineRenderer bowstring, GameObject arrow) Arms(GameObject root, Transform head, System.Action<Rigidbody2D> setup)
    {
        var R_arm = Obj("R_arm", root, true, 0, 3.2f).transform;
        var R_arm_part = Obj("R_arm_part", R_arm.gameObject).transform;
        var arrow = Obj("Held_Arrow", R_arm.gameObject, false, 0, -2);
        arrow.transform.localRotation = Quaternion.Euler(0, 0, -90);
        var L_arm = Obj("L_arm", root, true, 0, 3.2f).transform;
        var L_arm_part = Obj("L_arm_part", L_arm.gameObject).transform;
        var bow = Obj("Bow", L_arm_part.gameObject, true, 0, -1.5f).transform;
        var bow_point = Obj("Bow_Point", bow.gameObject, true, 0.5f, -0.5f).transform;
        foreach (var part in new[] { R_arm_part, L_arm_part, bow, arrow.transform }) setup(part.gameObject.AddComponent<Rigidbody2D>());
        R_arm_part.gameObject.AddComponent<HingeJoint2D>().enabled = false;
        return (R_arm, L_arm, R_arm_part, L_arm_part, head, bow, bow_point,
            R_arm_part.gameObject.AddComponent<SpriteRenderer>(), bow.gameObject.AddComponent<LineRenderer>(), arrow);
    }

    /// <summary>
    /// An archer facing right for the local player (tag "Player") or the enemy (tag "Enemy"): a
    /// body and a one-shot head to hit, arms that aim, a bow with its string and the held arrow.
    /// </summary>
    static GameObject ArcherPrefab(bool enemy, GameObject bullet)
    {
        var root = Obj(enemy ? "Enemy_archer" : "Player");
        var blood = new[] { Effect<Transform>("blood").gameObject };
        var headshot = Effect<ParticleSystem>("headshot");
        Transform Zone(string name, float y, float size, float damage)
        {
            var part = Obj(name, root, true, 0, y).AddComponent<Rigidbody2D>().Also(r => r.isKinematic = true);
            part.tag = enemy ? "Enemy" : "Player";
            part.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(size, name == "Body" ? 3 : size);
            if (enemy)
            {
                var zone = part.gameObject.AddComponent<EnemyCriticalPoint>();
                (zone.hp, zone.damage, zone.sound_type, zone.blood_particles, zone.show_damage_effect, zone.headshot) =
                    (root.GetComponent<EnemyHP>(), damage, damage == 4 ? 1 : 2, blood, damage == 4, headshot);
            }
            else
            {
                var zone = part.gameObject.AddComponent<PlayerCriticalPoint>();
                (zone.hp, zone.damage, zone.sound_type, zone.blood_particles, zone.show_damage_effect, zone.headshot) =
                    (root.GetComponent<PlayerHP>(), damage, damage == 4 ? 1 : 2, blood, damage == 4, headshot);
            }
            return part.transform;
        }
        if (enemy)
        {
            var hp = root.AddComponent<EnemyHP>();
            (hp.hp, hp.head_shot_sound, hp.impact_sounds, hp.dead_sounds) = (4, Clip("head_shot"), new[] { Clip("impact") }, new[] { Clip("dead") });
            hp.plus_1 = Effect<ParticleSystem>("plus_1");
            hp.game_enemy_receiver = root.AddComponent<Game_EnemyReceiver>();
        }
        else
        {
            var hp = root.AddComponent<PlayerHP>();
            (hp.hp, hp.head_shot_sound, hp.impact_sounds, hp.dead_sounds) = (4, Clip("head_shot"), new[] { Clip("impact") }, new[] { Clip("dead") });
            hp.game_player_sender = root.AddComponent<Game_PlayerSender>();
            hp.game_player_sender.er = 2;
        }
        var body = Zone("Body", 2, 1.2f, 2);
        var head = Zone("Head", 4.2f, 1, 4);
        var parts = Arms(root, head, r => r.isKinematic = true);
        if (enemy)
        {
            var r = root.GetComponent<Game_EnemyReceiver>();
            (r.R_arm, r.L_arm, r.R_arm_part, r.L_arm_part, r.head, r.bow, r.bow_point, r.R_arm_spr_rnd, r.bowstring, r.arrow) = parts;
            (r.bullet, r.lunching_arrow_sound) = (bullet, new[] { Clip("launch") });
            root.GetComponent<EnemyHP>().body_rgd = body.GetComponent<Rigidbody2D>();
        }
        else
        {
            var p = root.GetComponent<Game_PlayerSender>();
            (p.R_arm, p.L_arm, p.R_arm_part, p.L_arm_part, p.head, p.bow, p.bow_point, p.R_arm_spr_rnd, p.bowstring, p.arrow) = parts;
            (p.bullet, p.lunching_arrow_sound) = (bullet, new[] { Clip("launch") });
            root.GetComponent<PlayerHP>().body_rgd = body.GetComponent<Rigidbody2D>();
        }
        return EngineHost.MakePrefab(root);
    }

    /// <summary>The online match: the two archers, the ground, the HUD and its panels.</summary>
    static void Match()
    {
        Camera().AddComponent<Game_Main_Camera_Controller>();
        var ground = Obj("Ground", null, true, 0, -10);
        ground.tag = "Ground";
        ground.AddComponent<BoxCollider2D>().size = new Vector2(200, 2);
        var game = Obj("Game_Controller").AddComponent<Game_Controller>();
        game.new_playerSender_prefab = ArcherPrefab(false, ArrowPrefab());
        // The enemy's arrow has the mass er (2) and the gravity scale 3 of the player's shot: a
        // replay of the sent force flies the same path.
        game.new_enemyReceiver_prefab = ArcherPrefab(true, ArrowPrefab(2, 3));
        Object.Instantiate(game.new_playerSender_prefab, new Vector3(-18, -9.3f, 0), Quaternion.identity).name = "Player_I_D";
        Object.Instantiate(game.new_enemyReceiver_prefab, new Vector3(18, -9.3f, 0), Quaternion.identity).name = "Enemy_archer_D";
        Set(game, "text_info", Label("Game_Info", game.gameObject));
        Set(game, "_title", Label("Title", game.gameObject));
        Obj("Game_Send_Massage_Controller").AddComponent<Game_Send_Massage_Controller>();
        Set(Obj("Text_Information").AddComponent<Game_UI_Text_information>(), "inf", Label("Information", null));
        Obj("BowPower").AddComponent<BowPower>().power = Label("Power", null);
        var tips = Obj("AimTips").AddComponent<AimTips>();
        tips.finger_tip = Obj("Finger_Tip", tips.gameObject).transform;
        tips.dots = new[] { Obj("Dot_1", tips.gameObject).transform, Obj("Dot_2", tips.gameObject).transform };
        var smile = Obj("Smile").AddComponent<Game_Smile_Controller>();
        smile.gameObject.AddComponent<SpriteRenderer>().enabled = false;
        smile.mas_smiles = new[] { Art("smile_happy"), Art("smile_sad") };
        smile.Particle_for_smile = Obj("Smile_Particles", smile.gameObject, false);

        var waiting = Obj("Game_Sh_Wa_Obj").AddComponent<Game_Sh_Wa_Obj>();
        Set(waiting, "Shoot_or_Wait", Obj("Shoot_or_Wait", waiting.gameObject).AddComponent<Scrollbar>().Also(b => b.size = 0));
        Set(waiting, "text_wait", Label("Text_Wait", waiting.gameObject));
        Set(waiting, "image_wait", Picture("Image_Wait", waiting.gameObject));

        var hud = Obj("HUD").AddComponent<Game_UI_Button_Controller>();
        foreach (var name in new[] { "text_info", "Text_Player_Left", "Text_Player_Right", "Score_left", "Score_Right" })
            Set(hud, name, Label(name, hud.gameObject, name.StartsWith("Score") ? "0" : ""));
        var panel = Picture("Panel_left_enemy", hud.gameObject, false);
        Set(hud, "Panel_left_enemy", panel.gameObject);
        Set(hud, "Text_connect_filed", Label("Text_connect_filed", panel.gameObject));
        foreach (var name in new[] { "Button_OK", "Button_Later", "Button_Update" }) Set(hud, name, Obj(name, panel.gameObject));
        Set(hud, "Back", Obj("Back", hud.gameObject));
        Set(hud, "sp_panel_ok", Art("panel_ok"));
        Set(hud, "sp_panel_update_later", Art("panel_update_later"));
        foreach (var side in new[] { "Left", "Right" })
        {
            Set(hud, "Scrollbar_Live_" + side, Obj("Live_" + side, hud.gameObject).AddComponent<Scrollbar>().Also(b => b.size = 1));
            var wait = Obj("Wait_" + side, hud.gameObject, false);
            Set(hud, "LoadA_Wait_" + side + "_obj", wait);
            Set(hud, "LoadA_Wait_" + side, wait.AddComponent<Scrollbar>().Also(b => b.size = 0));
        }
        for (int i = 1; i <= 5; i++) Set(hud, "Trees" + i, Obj("Trees" + i, null, i == 1));
        hud.exit_panel = Obj("Exit_Panel", hud.gameObject, false);
    }

    /// <summary>A shield by the player: a box that stops arrows while it is up.</summary>
    static T Shield<T>(string name, float x, float y, float life_time) where T : EnergyShield
    {
        var shield = Obj(name, null, false, x, y).AddComponent<T>();
        shield.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 20);
        shield.life_time = life_time;
        return shield;
    }

    /// <summary>The pause menu with its sound, music and background settings, the music and the backgrounds.</summary>
    static void PauseMenu(GameObject ui, GameObject score_text, int backgrounds)
    {
        var music = Obj("BackgroundMusic");
        music.AddComponent<AudioSource>();
        music.AddComponent<BackgroundMusic>();
        var background = Obj("Background").AddComponent<Background>();
        background.backgrounds = Enumerable.Range(1, backgrounds).Select(i => Obj("Background_" + i, background.gameObject)).ToArray();
        var pause = ui.AddComponent<PauseGame>();
        pause.pause_panel = Obj("Pause_Panel", pause.gameObject, false);
        pause.Shading = Obj("Shading", pause.gameObject, false);
        pause.score_text = score_text;
        pause.pause_button = Obj("Pause_Button", pause.gameObject);
        (pause.sound_img, pause.sound_on, pause.sound_off) = (Picture("Sound", pause.pause_panel), Art("sound_on"), Art("sound_off"));
        (pause.music_img, pause.music_on, pause.music_off) = (Picture("Music", pause.pause_panel), Art("music_on"), Art("music_off"));
        pause.background_text = Label("Background_Text", pause.pause_panel);
    }

    /// <summary>
    /// The single-player level: the HUD and score, the game-over canvas, the pause menu, the
    /// protective skills, the inventory, and an AI archer shooting at the player's target.
    /// </summary>
    static void Level1()
    {
        var camera = Camera();
        Obj("ExitScript").AddComponent<ExitScript>();
        Obj("Reset_Button").AddComponent<ResetButton>();
        Obj("Start_Admob").AddComponent<Start_Admob>();

        var inventory = Obj("Inventory_Panel").AddComponent<GameInventoryPanel>();
        inventory.player_weapons = inventory.gameObject.AddComponent<PlayerInventory>();

        var player = Obj("Player_Target", null, true, -18, -7.3f);
        player.tag = "Player";
        player.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 4);

        var game = Obj("SingleGameController").AddComponent<SingleGameController_1>();
        game.Canvas = Obj("Canvas");
        game.Skills_Canvas = Obj("Skills_Canvas");
        game.PausePanel = Obj("Pause_UI");
        game.ScoreText = Label("Score_Text", game.Canvas, "0").gameObject;
        game.camera_trs = camera.transform;
        game.player = player;

        var score = Obj("ScoreController").AddComponent<ScoreController>();
        score.score_text_in_game = game.ScoreText.GetComponent<Text>();
        score.best_score_text = Label("Best_Score", null);
        var over = score.GameOverCanvas = Obj("Game_Over_Canvas");
        score.score_text_in_game_over_panel = Label("Score", over);
        score.headshots_count_text = Label("Headshots", over);
        score.shot_down_apples_count_text = Label("Apples", over);
        score.released_arrows_count_text = Label("Arrows", over);
        score.money_count_text = Label("Money", over);
        score.accuracy_text = Label("Accuracy", over);
        score.leader_board = Obj("Leaderboard").AddComponent<Leaderboard>();
        score.leader_board.leaderboard_id = "best_score";
        score.share_button = Obj("Share_Button", over, false);
        score.share_right = (RectTransform)Obj("Share_Right", over, true, 200).transform;
        score.new_high_score = (RectTransform)Obj("New_High_Score", over).transform;
        score.continue_button = (RectTransform)Obj("Continue_Button", over, true, -200).transform;
        score.continue_money_count_text = Label("Continue_Price", score.continue_button.gameObject);
        score.money = (RectTransform)Obj("Money_Panel", over).transform;
        score.rewarted_button = (RectTransform)Obj("Reward_Button", over).transform;
        score.Rewarted_button_20_coins = (RectTransform)Obj("Reward_Button_20_Coins", over).transform;
        score.total_money_count = (RectTransform)Obj("Total_Money", over).transform;
        score.total_money_count_text = Label("Total_Money_Text", score.total_money_count.gameObject);
        foreach (var t in new[] { score.new_high_score, score.rewarted_button, score.Rewarted_button_20_coins }) t.localScale = Vector3.zero;

        PauseMenu(game.PausePanel, game.ScoreText, 2);

        var skills = game.Skills_Canvas.AddComponent<PlayerSkills>();
        skills.SkillsPanel = (RectTransform)Obj("Skills_Panel", game.Skills_Canvas).transform;
        skills.deactive_color = new Color32(128, 128, 128, 255);
        skills.wail_color = new Color32(255, 200, 0, 255);
        skills.energy_shield = Shield<EnergyShield>("Energy_Shield", -16, -7.3f, 6);
        skills.bow_shield = Shield<BowShield>("Bow_Shield", -16.5f, -6, 2);
        skills.flying_shield = Shield<FlyingShield>("Flying_Shield", -18, -4.3f, 0);
        (skills.flying_shield.player, skills.flying_shield.reload_time) = (player.transform, 4);
        (skills.energy_shield_reload_time, skills.bow_shield_reload_time) = (3, 3);
        foreach (var name in new[] { "energy_shield", "bow_shield", "flying_shield" })
        {
            var button = Obj(name + "_bt", skills.SkillsPanel.gameObject, false);
            Set(skills, name + "_bt", button);
            Set(skills, name + "_reload_img", Picture(name + "_reload", button));
            Set(skills, name + "_icon", Picture(name + "_icon", button));
            Set(skills, name + "_reflecting_sprite", Art(name + "_reflecting"));
        }

        var bullet = Obj("AI_Arrow");
        bullet.AddComponent<Rigidbody2D>().mass = 3.9f;
        bullet.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        var ai = Obj("AI_Archer", null, true, 18, -9.3f).AddComponent<EnemyAiming>();
        ai.bullet = EngineHost.MakePrefab(bullet);
        (ai.R_arm, ai.L_arm, ai.R_arm_part, ai.L_arm_part, ai.head, ai.bow, ai.bow_point, ai.R_arm_spr_rnd, ai.bowstring, ai.arrow) =
            Arms(ai.gameObject, Obj("Head", ai.gameObject, true, 0, 4.2f).transform, r => r.simulated = false);
    }

    static T Also<T>(this T value, System.Action<T> change)
    {
        change(value);
        return value;
    }

    /// <summary>
    /// The local two-player mode: player 1 on the left with the plain bow, player 2 on the right
    /// with the three-arrow weapon (5) for two shots; the pause menu with its settings.
    /// </summary>
    static void TwoPlayers()
    {
        Camera();
        Obj("ExitScript").AddComponent<ExitScript>();
        Obj("Inventory").AddComponent<PlayerInventory>();
        PauseMenu(Obj("Pause_UI"), Obj("Score_Text"), 1);

        var arrow = Obj("Arrow");
        arrow.AddComponent<Rigidbody2D>();
        arrow.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        var power_arrow = Object.Instantiate(arrow);
        power_arrow.name = "Power_Arrow";
        var link = Obj("Weapons").AddComponent<LinkingScriptForWeapons>();
        for (int player = 1; player <= 2; player++)
        {
            var weapon = Obj("Weapon_" + player, link.gameObject).AddComponent<CurrentWeapon_TwoPlayers>();
            if (player == 1) link.CurrentWeapon_TwoPlayers_1 = weapon;
            else (link.CurrentWeapon_TwoPlayers_2, weapon.current_weapon_id, weapon.arrows_count) = (weapon, 5, 2);
            var archer = Obj("Archer_" + player, null, true, player == 1 ? -18 : 18, -9.3f);
            // The body, with the reach of the arms and the bow: arrows hit it.
            archer.AddComponent<BoxCollider2D>().Also(c => (c.size, c.offset) = (new Vector2(4, 6), new Vector2(0, 3)));
            var bow = archer.AddComponent<PlayerAimingBow_TwoPlayer>();
            var controller = archer.AddComponent<PlayerWeaponController_TwoPlayers>();
            (controller.player_number, controller.aiming_bow, bow.player_weapon_controller) = (player, bow, controller);
            controller.lunching_arrow_sound = new[] { Clip("launch") };
            controller.energy_shield = Obj("Energy_Shield_" + player, archer, true, player == 1 ? 2 : -2, 2).AddComponent<EnergyShield>();
            (bow.base_arrow_holding_time, bow.second_base_arrow_holding_time) = (1, 1);
            (bow.R_arm, bow.L_arm, bow.R_arm_part, bow.L_arm_part, bow.head, bow.bow, bow.bow_point, bow.R_arm_spr_rnd, bow.bowstring, bow.arrow) =
                Arms(archer, Obj("Head", archer, true, 0, 4.2f).transform, r => r.isKinematic = true);
            bow.arrow_for_2d_player = Obj("Arrow_For_Player_2", bow.R_arm.gameObject).transform;
            bow.arrow_for_2d_player.localRotation = Quaternion.Euler(0, 0, -90);
            bow.bullets = new[] { arrow, arrow, arrow, arrow, arrow, arrow };
            bow.power_bullets = new[] { power_arrow, power_arrow, power_arrow, power_arrow, power_arrow, power_arrow };
        }
        EngineHost.MakePrefab(arrow);
        EngineHost.MakePrefab(power_arrow);
    }
}
