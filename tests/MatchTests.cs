/*
 * Plays whole matches on paired phones, and on single phones started straight in MainGame_2. It
 * checks that both sides agree on names, cameras, aim, arrow paths, hits and scores. Shoot turns
 * an angle and a pull length into a press, move and release around the screen centre. Tester signs
 * in a raw relay client and makes it the phone's opponent, so the test can read and write relay
 * messages itself. Paired phones only progress while their scene time moves, so most waits go
 * through Until or Both.
 */
using System;
using System.IO;
using System.Net.Sockets;
using Xunit;

public class MatchTests : OnlineTests
{
    /// <summary>A full draw (6 units, 324 pixels) at this angle: 12 degrees hits the enemy's head, 9 its body.</summary>
    static void Shoot(GameHost phone, double degrees, double units = 6)
    {
        // A unit is 54 pixels, pulled back from the centre (960, 540) against the aim direction;
        // 12 degrees at 6 units gives about (643, 473).
        double a = degrees * Math.PI / 180, x = 960 - 54 * units * Math.Cos(a), y = 540 - 54 * units * Math.Sin(a);
        phone.Send("press 960 540");
        phone.Send($"move {x:0} {y:0}");
        phone.Send($"release {x:0} {y:0}");
    }

    /// <summary>The test plays the other phone itself over the relay: both search, and the phone enters the match.</summary>
    StreamWriter Tester(GameHost phone, out StreamReader reader)
    {
        // The raw client signs in and starts a quick search before the phone searches, so the
        // phone's search can meet it.
        var other = new TcpClient("127.0.0.1", port);
        var writer = new StreamWriter(other.GetStream()) { AutoFlush = true };
        reader = new StreamReader(other.GetStream());
        writer.WriteLine("SIGNIN\ttester\tTester");
        writer.WriteLine("QUICK");
        SignIn(phone);
        phone.Send("button Main_UI Button_Click_Find_Opponent");
        phone.Until("show", "scene: MainGame_2");
        return writer;
    }

    [Fact]
    public void Setup_shows_both_names_on_their_sides_and_turns_the_right_sides_camera()
    {
        // Both phones label the sides the same way; the right phone's camera sits on the opposite
        // side, turned 180 degrees.
        var (alice, bob) = Match("Alice", "Bartholomew_the_Archer");
        using (alice) using (bob)
        {
            var left = alice.Send("show");
            Assert.Contains("Text_Player_Left: \"Alice\"", left);
            Assert.Contains("Text_Player_Right: \"Bartholom...\"", left);
            Assert.Contains("Score_left: \"0\"", left);
            var right = bob.Send("show");
            Assert.Contains("Text_Player_Left: \"Alice\"", right);
            Assert.Contains("Text_Player_Right: \"Bartholom...\"", right);
            Assert.Contains("position=(0, 0, 10) angle=180", bob.Send("show Main Camera"));
            Assert.Contains("position=(0, 0, -10) angle=0", alice.Send("show Main Camera"));
        }
    }

    [Fact]
    public void A_newer_version_on_the_other_phone_asks_for_an_update()
    {
        using var phone = Phone("Alice");
        var writer = Tester(phone, out var reader);
        phone.Send("wait 0.6");
        string line;
        // Relay lines other than MSG are skipped. The third tab field is Base64, and the loop
        // reads on until a payload whose first byte is 5.
        while (!(line = reader.ReadLine()).StartsWith("MSG")) { }
        while (Convert.FromBase64String(line.Split('\t')[2])[0] != 5) line = reader.ReadLine();
        // The float after that byte must be 1. The tester answers with the same five-byte layout
        // carrying 2, and the phone takes that as a newer version.
        Assert.Equal(1f, BitConverter.ToSingle(Convert.FromBase64String(line.Split('\t')[2]), 1));
        var newer = new byte[5];
        newer[0] = 5;
        BitConverter.GetBytes(2f).CopyTo(newer, 1);
        writer.WriteLine("SEND\t" + Convert.ToBase64String(newer));
        Assert.Contains("You must \\nupdate to play online!", phone.Until("show Text_connect_filed", "update"));
        Assert.Contains("Button_Update: active=True", phone.Send("show Button_Update"));
        Assert.Contains("Button_Later: active=True", phone.Send("show Button_Later"));
        Assert.Contains("Button_OK: active=False", phone.Send("show Button_OK"));
        phone.Send("button HUD Update_this_game");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", phone.Log);
    }

    [Fact]
    public void Aiming_shows_the_power_and_the_other_phones_enemy_follows_mirrored()
    {
        var (alice, bob) = Match();
        using (alice) using (bob)
        {
            alice.Send("press 960 540");
            // A 10-pixel pull keeps the arrow hidden. 162 pixels, half of 324, reads 50%, and the
            // full 324 at 30 degrees reads 100% with the arm at 120; the other phone shows the arm
            // mirrored at -120.
            alice.Send("move 960 530");
            Assert.Contains("Held_Arrow: active=False", alice.Send("show Player_I_D/R_arm/Held_Arrow"));
            alice.Send("move 798 540");
            Assert.Contains("Power: \"50%\"", alice.Send("show"));
            alice.Send($"move {960 - 324 * Math.Cos(Math.PI / 6):0} {540 - 324 * Math.Sin(Math.PI / 6):0}");
            Assert.Contains("Power: \"100%\"", alice.Send("show"));
            Assert.Contains("angle=120", alice.Send("show Player_I_D/R_arm"));
            alice.Send("wait 0.2");
            Assert.Contains("angle=-120", bob.Until("show Enemy_archer_D/R_arm", "angle=-120"));
        }
    }

    [Fact]
    public void A_head_shot_flies_on_both_phones_and_kills_on_both_with_the_same_score()
    {
        var (alice, bob) = Match();
        using (alice) using (bob)
        {
            // At 12 degrees the shot hits the head. The shooter's phone shows the point and a
            // happy face, and the victim's phone shows the same 1 for the left player with a sad
            // face.
            Shoot(alice, 12);
            Assert.Contains("Arrow(Clone): active=True", bob.Until("show Arrow(Clone)", "active=True"));
            alice.Until("show HUD/Score_left", "\"1\"");
            Assert.Contains("smile_happy", alice.Send("show Smile"));
            Assert.Contains("plus_1(Clone): active=True", alice.Send("show plus_1(Clone)"));
            bob.Until("show HUD/Score_left", "\"1\"");
            Assert.Contains("smile_sad", bob.Send("show Smile"));
            Assert.Contains("Score_Right: \"0\"", bob.Send("show"));
            // Both moves the phones in quarter-second turns. After 2.5 seconds the victim's archer
            // is gone; after 4.5 it stands again and the arrow is gone; after 6 the shooter sees
            // its enemy back.
            Both(alice, bob, 2.5f);
            Assert.DoesNotContain("Player_I_D: active", bob.Send("show Player_I_D"));
            Both(alice, bob, 2f);
            Assert.Contains("Player_I_D: active=True position=(-18, -9.3, 0)", bob.Send("show Player_I_D"));
            Assert.DoesNotContain("Arrow(Clone): active", alice.Send("show Arrow(Clone)"));
            Both(alice, bob, 1.5f);
            Assert.Contains("Enemy_archer_D: active=True position=(18, -9.3, 0)", alice.Send("show Enemy_archer_D"));
        }
    }

    [Fact]
    public void A_shot_flies_the_same_path_on_both_phones_and_arrows_stick_in_a_body_part_or_the_ground_or_go()
    {
        var (alice, bob) = Match();
        using (alice) using (bob)
        {
            Shoot(alice, 9);
            // At 9 degrees, after one 0.02-second step, the arrow moves at (50.48, 7.46); the
            // other phone sees the x part negated.
            alice.Send("wait 0.02");
            Assert.Contains("velocity=(50.48, 7.46)", alice.Send("show Arrow(Clone)"));
            // Step by step: the first velocity seen is the one after a single step.
            Assert.Contains("velocity=(-50.48, 7.46)", bob.Until("show Arrow(Clone)", "velocity=(-", "wait 0.02"));
            // Each phone moves its own 1.5 seconds. The arrow ends up in the body on both, leaving
            // 2 hp, blood, an impact sound and the right life bar at half size.
            alice.Send("wait 1.5");
            bob.Send("wait 1.5");
            Assert.Contains("Enemy_archer_D/Body/Arrow(Clone)", alice.Send("show Arrow(Clone)"));
            Assert.Contains("EnemyHP: hp=2", alice.Send("show Enemy_archer_D"));
            Assert.Contains("Player_I_D/Body/Arrow(Clone)", bob.Send("show Arrow(Clone)"));
            Assert.Contains("PlayerHP: hp=2", bob.Send("show Player_I_D"));
            Assert.Contains("Enemy_archer_D/Body/blood(Clone)", alice.Send("show blood(Clone)"));
            Assert.Contains("Sound: impact", alice.Log);
            Assert.Contains("size=0.5", alice.Send("show HUD/Live_Right"));
            // A low shot and a steep shot follow. After 3.1 seconds the answer splits into three
            // pieces, so two arrows are listed.
            Shoot(alice, 5);
            Shoot(alice, 65);
            alice.Send("wait 3.1");
            var arrows = alice.Send("show Arrow(Clone)");
            Assert.Contains("Arrow(Clone): active=True position=(", arrows);
            Assert.Equal(3, arrows.Split("Arrow(Clone):").Length);
        }
    }

    [Fact]
    public void A_head_shot_that_only_the_victims_phone_sees_is_confirmed_so_both_phones_agree()
    {
        var (alice, bob) = Match();
        using (alice) using (bob)
        {
            Shoot(alice, 12);
            alice.Until("show HUD/Score_left", "\"1\"");
            bob.Until("show HUD/Score_left", "\"1\"");
            alice.Send("wait 2.5");
            bob.Send("wait 2.5");
            // A two-second lob: Bob's archer stands again (4 s) before it lands, Alice's enemy (5 s) not.
            Shoot(alice, 62.68, 5);
            // The real sleep and 0.1 seconds on the victim's phone let it receive the shot before
            // the shooter's phone moves on.
            System.Threading.Thread.Sleep(100);
            bob.Send("wait 0.1");
            // On the shooter's phone the arrow is gone after 2.5 seconds with no hit, while the
            // victim's phone sees it in the head. The victim's side then brings both scores to 2
            // and marks its archer dead.
            alice.Send("wait 2.5");
            Assert.DoesNotContain("Arrow(Clone): active", alice.Send("show Arrow(Clone)"));
            bob.Send("wait 2.5");
            Assert.Contains("Player_I_D/Head/Arrow(Clone)", bob.Send("show Arrow(Clone)"));
            Assert.Contains("\"2\"", alice.Until("show HUD/Score_left", "\"2\""));
            Assert.Contains("\"2\"", bob.Until("show HUD/Score_left", "\"2\""));
            Assert.Contains("is_Dead=True", bob.Send("show Player_I_D"));
        }
    }

    [Fact]
    public void The_back_key_twice_leaves_for_the_lobby_and_the_other_phone_is_told_and_stopped()
    {
        var (alice, bob) = Match();
        using (alice) using (bob)
        {
            // The first back key opens the exit panel and the second one leaves; the scene is
            // still the match at 0.9 seconds and is Main by 1.1.
            alice.Send("key Escape");
            Assert.Contains("Exit_Panel: active=True", alice.Send("show Exit_Panel"));
            alice.Send("key Escape");
            alice.Send("wait 0.9");
            Assert.Contains("scene: MainGame_2 ", alice.Send("show"));
            alice.Send("wait 0.2");
            Assert.Contains("scene: Main ", alice.Send("show"));
            Assert.Contains("The enemy\\n left the battle.", bob.Until("show Text_connect_filed", "left the battle"));
            Assert.Contains("Button_OK: active=True", bob.Send("show Button_OK"));
            // After the enemy has left, a shot makes no arrow, and OK returns to Main within 0.1
            // seconds.
            Shoot(bob, 12);
            Assert.DoesNotContain("Arrow(Clone): active", bob.Send("show Arrow(Clone)"));
            bob.Send("button HUD Button_Click_OK");
            bob.Send("wait 0.1");
            Assert.Contains("scene: Main ", bob.Send("show"));
        }
    }

    [Fact]
    public void Ten_silent_seconds_end_the_match_and_a_paused_app_leaves_it()
    {
        var (alice, bob) = Match();
        using (alice) using (bob)
        {
            // While only this phone's time moves, the enemy-left panel stays hidden at 9.4 seconds
            // and shows by 10.4.
            alice.Send("wait 9.4");
            Assert.Contains("Panel_left_enemy: active=False", alice.Send("show Panel_left_enemy"));
            alice.Send("wait 1");
            Assert.Contains("Panel_left_enemy: active=True", alice.Send("show Panel_left_enemy"));
            bob.Send("pause true");
            bob.Send("wait 1.1");
            Assert.Contains("scene: Main ", bob.Send("show"));
        }
    }

    [Fact]
    public void Scenery_moves_on_after_ten_points_or_on_the_first_point_after_three_minutes()
    {
        // A single phone in the match scene gets its scores through the HUD; false scores for the
        // right player, as the Score_Right check shows.
        using var phone = Phone("Alice", "MainGame_2");
        // Nine points keep Trees1, and the tenth point, scored by either side, brings Trees2.
        for (int i = 0; i < 9; i++) phone.Send("button HUD Set_Scores true");
        Assert.Contains("Trees1: active=True", phone.Send("show Trees1"));
        phone.Send("button HUD Set_Scores false");
        Assert.Contains("Trees2: active=True", phone.Send("show Trees2"));
        Assert.Contains("Trees1: active=False", phone.Send("show Trees1"));
        Assert.Contains("Score_Right: \"1\"", phone.Send("show"));
        // After 181 seconds, which is past three minutes, a single point moves the scenery on to
        // Trees3.
        phone.Send("wait 181");
        phone.Send("button HUD Set_Scores true");
        Assert.Contains("Trees3: active=True", phone.Send("show Trees3"));
        for (int i = 0; i < 30; i++) phone.Send("button HUD Set_Scores true");
        Assert.Contains("Trees1: active=True", phone.Send("show Trees1"));
        Assert.Contains("Trees3: active=False", phone.Send("show Trees3"));
    }

    [Fact]
    public void Hud_texts_append_and_placeholder_enemy_names_are_ignored()
    {
        // Each HUD text is appended after a fixed prefix, and Text_Information texts are appended
        // bare. The placeholder enemy name "Player 1" is ignored, leaving the first name cut to
        // nine characters and three dots.
        using var phone = Phone("Alice", "MainGame_2");
        phone.Send("button HUD Set_text_in_display a");
        phone.Send("button HUD Set_text_in_display b");
        phone.Send("button Text_Information Set_Text x");
        phone.Send("button Text_Information Set_Text y");
        phone.Send("button HUD Set_NikName_Enemy Robin_Hood_of_Sherwood");
        phone.Send("button HUD Set_NikName_Enemy Player 1");
        var screen = phone.Send("show");
        Assert.Contains("text_info: \"сообщение которое отправляется всем  aсообщение которое отправляется всем  b\"", screen);
        Assert.Contains("Information: \"xy\"", screen);
        Assert.Contains("Text_Player_Right: \"Robin_Hoo...\"", screen);
    }

    [Fact]
    public void Fire_and_wait_timer_fills_then_goes_and_clearing_the_arrows_removes_it_early()
    {
        using var phone = Phone("Alice", "MainGame_2");
        // True starts a green Fire timer that is at half size after 2 seconds and gone after 4.1.
        phone.Send("button Game_Sh_Wa_Obj Start_Status true");
        Assert.Contains("Text_Wait: \"Fire\"", phone.Send("show"));
        Assert.Contains("RGBA(0, 255, 0, 255)", phone.Send("show Image_Wait"));
        phone.Send("wait 2");
        Assert.Contains("size=0.5", phone.Send("show Shoot_or_Wait"));
        phone.Send("wait 2.1");
        Assert.DoesNotContain("Game_Sh_Wa_Obj: active", phone.Send("show Game_Sh_Wa_Obj"));
        // Reloading the scene gives a fresh timer; false makes it red, and Kill_All_Arrow removes
        // it before it runs out.
        phone.Send("load MainGame_2");
        phone.Send("button Game_Sh_Wa_Obj Start_Status false");
        Assert.Contains("RGBA(255, 0, 0, 255)", phone.Send("show Image_Wait"));
        phone.Send("button Game_Send_Massage_Controller Kill_All_Arrow");
        Assert.DoesNotContain("Game_Sh_Wa_Obj: active", phone.Send("show Game_Sh_Wa_Obj"));
    }
}
