/*
 * Plays the two-player scene through a GameHost. Presses at y = 540 with x = 400 drive Archer_1,
 * and presses with x = 1500 drive Archer_2. The tests read arm angles, arrow velocities, weapon
 * counts and death state from show replies. Each test seeds current_bow_id and sends press, move
 * and release in that order to draw and loose a shot. Short waits let freshly spawned arrows be
 * read.
 */
using System.Globalization;
using Xunit;

public class TwoPlayerTests
{
    /// <summary>
    /// Seeds only current_bow_id, which is 0 unless a row gives another.
    /// </summary>
    static GameHost Game(int bow = 0) => new GameHost("TwoPlayers", null, ("current_bow_id", "int", bow.ToString()));

    /// <summary>A press at x and a drag along the screen's middle to x2, and its release.</summary>
    static void Shot(GameHost game, int x, int x2)
    {
        game.Send($"press {x} 540");
        game.Send($"move {x2} 540");
        game.Send($"release {x2} 540");
    }

    [Fact]
    public void Each_player_aims_on_their_half_and_fires_with_a_force_growing_with_the_square_of_the_draw()
    {
        using var game = Game();
        // Dragging from 400 to 238, 162 px to the left, turns Archer_1's arm to 90 while
        // Archer_2's stays at 0.
        game.Send("press 400 540");
        game.Send("move 238 540");
        Assert.Contains("angle=90", game.Send("show Archer_1/R_arm"));
        Assert.Contains("angle=0", game.Send("show Archer_2/R_arm"));
        game.Send("release 238 540");
        game.Send("wait 0.02");
        // The 162 px draw gives 25.56 along x. The draw from 400 to 0 below gives four times that,
        // 102.24.
        Assert.Contains("velocity=(25.56, -0.2)", game.Send("show Arrow(Clone)"));
        Assert.Contains("Sound: launch", game.Log);
        Shot(game, 400, 0);
        game.Send("wait 0.02");
        Assert.Contains("velocity=(102.24, -0.2)", game.Send("show Arrow(Clone)"));
        // A 20 px drag on Archer_2's side leaves no held arrow and two arrows in Weapon_2.
        Shot(game, 1500, 1520);
        Assert.Contains("Held_Arrow: active=False", game.Send("show Archer_2/R_arm/Held_Arrow"));
        Assert.Contains("arrows_count=2", game.Send("show Weapon_2"));
        // Drawing 162 px to the right on that side mirrors the angle to -90.
        game.Send("press 1500 540");
        game.Send("move 1662 540");
        Assert.Contains("angle=-90", game.Send("show Archer_2/R_arm"));
    }

    [Fact]
    public void The_special_weapon_fires_three_arrows_tagged_later_until_its_arrows_run_out()
    {
        using var game = Game();
        // Archer_2's shot leaves three arrows at -25.56 along x, with y parts of -0.2, 7.8 and
        // -8.2, that is, 8 above and 8 below the middle one.
        Shot(game, 1500, 1662);
        game.Send("wait 0.02");
        var arrows = game.Send("show Arrow(Clone)");
        foreach (var v in new[] { "velocity=(-25.56, -0.2)", "velocity=(-25.56, 7.8)", "velocity=(-25.56, -8.2)" }) Assert.Contains(v, arrows);
        Assert.DoesNotContain("tag=e_arrow", arrows);
        // None of the arrows is tagged e_arrow at first. After 0.16 s more all three are, since
        // splitting on the tag gives four pieces.
        game.Send("wait 0.16");
        Assert.Equal(4, game.Send("show Arrow(Clone)").Split("tag=e_arrow").Length);
        // One shot costs one of Weapon_2's arrows. The second shot empties it, and the weapon id
        // drops from 5 to 0.
        Assert.Contains("current_weapon_id=5 arrows_count=1", game.Send("show Weapon_2"));
        Shot(game, 1500, 1662);
        Assert.Contains("current_weapon_id=0 arrows_count=0", game.Send("show Weapon_2"));
    }

    [Theory]
    [InlineData(1, 3)]
    [InlineData(5, 5)]
    [InlineData(2, 2)]
    public void Holding_through_both_hold_times_charges_the_power_arrow_for_the_next_shot(int bow, int arrows)
    {
        // Each row pairs a bow id with the count of power arrows it fires.
        using var game = Game(bow);
        game.Send("press 400 540");
        game.Send("move 238 540");
        // The PAAE effect under the bow is still off at 1.9 s of holding and playing at 2.1 s.
        game.Send("wait 1.9");
        Assert.Contains("playing=False", game.Send("show Archer_1/L_arm/L_arm_part/Bow/Bow_Point/PAAE_" + bow + "(Clone)"));
        game.Send("wait 0.2");
        Assert.Contains("playing=True", game.Send("show Archer_1/L_arm/L_arm_part/Bow/Bow_Point/PAAE_" + bow + "(Clone)"));
        game.Send("release 238 540");
        // Splitting on the clone name gives one more piece than there are clones, so bow 1 must
        // spawn three, bow 5 five and bow 2 two.
        Assert.Equal(arrows + 1, game.Send("show Power_Arrow(Clone)").Split("Power_Arrow(Clone):").Length);
        Assert.Contains("Sound: PAS_" + bow, game.Log);
        // The charge is used up, so the next plain shot spawns an ordinary Arrow(Clone).
        Shot(game, 400, 238);
        Assert.Contains("Arrow(Clone): active", game.Send("show Arrow(Clone)"));
    }

    [Fact]
    public void An_arrow_of_the_other_player_kills_and_the_dead_archer_drops_its_arm_bow_and_arrow()
    {
        using var game = Game();
        // The full draw from 400 to 0 reaches Archer_2 within 0.7 s.
        Shot(game, 400, 0);
        game.Send("wait 0.7");
        Assert.Contains("is_Dead=True", game.Send("show Archer_2"));
        Assert.Contains("is_Dead=False", game.Send("show Archer_1"));
        Assert.Contains("\nBow: active=True", "\n" + game.Send("show Bow"));
        Assert.Contains("\nHeld_Arrow: active=False", "\n" + game.Send("show Held_Arrow"));
        Assert.Contains("kinematic=False", game.Send("show Archer_2/R_arm/R_arm_part"));
        // ArmHeight reads the piece after the first ", " in the arm part's reply, the second
        // number of its first shown coordinate.
        float ArmHeight() => float.Parse(game.Send("show Archer_2/R_arm/R_arm_part").Split(", ")[1], CultureInfo.InvariantCulture);
        float fallen = ArmHeight();
        // After a second shot and 0.4 s, the loose arm is lower than before.
        Shot(game, 400, 0);
        game.Send("wait 0.4");
        Assert.True(ArmHeight() < fallen);
        // A dead Archer_2 no longer readies an arrow on a press and drag.
        game.Send("press 1500 540");
        game.Send("move 1662 540");
        Assert.Contains("is_Dead=True arrow_is_active=False", game.Send("show Archer_2"));
    }

    [Fact]
    public void Two_player_reload_or_exit_restores_time_once_and_the_back_key_goes_to_the_lobby()
    {
        using var game = Game();
        // ReloadTwoPlayer from the pause brings time back to 1 and counts one load.
        game.Send("button Pause_UI Pause");
        game.Send("button Pause_UI ReloadTwoPlayer");
        Assert.Contains("timeScale: 1", game.Send("show"));
        Assert.Contains("count_load_level1_scene = 1", game.Send("show Status_Scene"));
        game.Send("button Pause_UI Pause");
        game.Send("button Pause_UI Pause");
        // After that reload, ExitTwoPlayer is ignored, so time stays at 0 as the second Pause
        // press left it.
        game.Send("button Pause_UI ExitTwoPlayer");
        Assert.DoesNotContain("ExitTwoPlayer", game.Log);
        Assert.Contains("timeScale: 0", game.Send("show"));
        game.Send("button Pause_UI Pause");
        // The back key leads to Main, and time runs normally there. The trailing space in the
        // expected text keeps "scene: MainMenu" from matching.
        game.Send("key Escape");
        game.Send("wait 0.02");
        Assert.Contains("scene: Main ", game.Send("show"));
        Assert.Equal(1, game.TimeMovedBy("wait 1"), 3);
    }
}
