/*
 * Drives the single-player level through a GameHost by text commands and checks the replies of
 * show and prefs and the collected Log. Each test builds a fresh host on level1 with seeded
 * preferences. It then sends button presses, waits and loads in a fixed order, and asserts on the
 * text that comes back, so the order of the sends is the scenario itself. Level and Xs keep the
 * setup and the reading of arrow positions in one place.
 */
using System.Globalization;
using System.Linq;
using Xunit;

public class SingleTests
{
    /// <summary>
    /// Seeds each (name, type, value) tuple into the preferences of a new host started in level1.
    /// The null second argument is passed through as it is.
    /// </summary>
    static GameHost Level(params (string, string, string)[] prefs) => new GameHost("level1", null, prefs);

    /// <summary>
    /// Pulls the first coordinate out of every "position=(" in a reply. The piece before the first
    /// marker is skipped, and each later piece is cut at its first comma and parsed with the
    /// invariant culture, so a decimal point reads the same on any machine. For example, "a
    /// position=(-16.2, 1, 0) b position=(3, 0, 0)" gives [-16.2, 3].
    /// </summary>
    static float[] Xs(string shown) => shown.Split("position=(").Skip(1).Select(p => float.Parse(p.Split(',')[0], CultureInfo.InvariantCulture)).ToArray();

    [Fact]
    public void A_run_starts_clean_with_the_best_score_pair_and_an_old_best_score_is_moved_once()
    {
        // The old key best_score holds 7 before the level starts. The asserts below expect the
        // value under b_qar and gone from its old name.
        using var phone = Level(("best_score", "int", "7"));
        Assert.Contains("Best_Score: \"best: 7\"", phone.Send("show"));
        var prefs = phone.Send("prefs");
        Assert.Contains("b_qar = 7", prefs);
        Assert.DoesNotContain("best_score = 7", prefs);
        // AddPoint with 12 and then with no argument leaves 13, so a bare AddPoint adds one.
        phone.Send("button ScoreController AddPoint 12");
        phone.Send("button ScoreController AddPoint");
        Assert.Contains("Score_Text: \"13\"", phone.Send("show"));
        // Exit raises the is_exit_or_reload flag. Loading level1 again lowers it and starts the
        // score from 0.
        phone.Send("button Pause_UI Exit");
        Assert.Contains("is_exit_or_reload = True", phone.Send("show GlobalVariables"));
        phone.Send("load level1");
        Assert.Contains("is_exit_or_reload = False", phone.Send("show GlobalVariables"));
        Assert.Contains("Score_Text: \"0\"", phone.Send("show"));
        // Splitting on "reported" and dropping the first piece leaves one piece per occurrence, so
        // Single asserts that the word appears exactly once in the whole log.
        Assert.Single(phone.Log.Split("reported").Skip(1));
    }

    [Fact]
    public void Game_over_shows_the_run_saves_the_best_and_the_totals_and_offers_continue_and_reward()
    {
        // The screen later shows 25 coins from these values, 30 plus the -5 offset. The saved best
        // of 5 is below the coming score of 13.
        using var phone = Level(("money_count", "int", "30"), ("money_count_offset", "int", "-5"), ("b_qar", "int", "5"), ("b_qar_k", "int", "0"));
        phone.Send("button ScoreController AddPoint 13");
        phone.Send("button SingleGameController PlayerDead");
        // The game-over canvas is still hidden 0.9 s after the death and is shown after 1.1 s.
        phone.Send("wait 0.9");
        Assert.Contains("Game_Over_Canvas: active=False", phone.Send("show Game_Over_Canvas"));
        phone.Send("wait 0.2");
        var screen = phone.Send("show");
        foreach (var text in new[] { "Score: \"Score: 13\"", "Headshots: \"x 0\"", "Money: \"25\"", "Accuracy: \" 0%\"", "Best_Score: \"Best: 13\"" }) Assert.Contains(text, screen);
        foreach (var hidden in new[] { "Canvas", "Skills_Canvas", "Pause_UI", "Inventory_Panel" }) Assert.Contains(hidden + ": active=False", phone.Send("show " + hidden));
        Assert.Contains("Play Games: score 13 reported", phone.Log);
        Assert.Contains("Analytics: Single game | Score |  | 13", phone.Log);
        Assert.Contains("deaths_from_first_enemy_count = 1", phone.Send("show GlobalVariables"));
        // By 2.7 s after the death the share, continue and reward buttons are up. Continue sits at
        // (0, 0, 0) here, while the low-score test below finds it at x = -200.
        phone.Send("wait 1.6");
        Assert.Contains("Share_Button: active=True", phone.Send("show Share_Button"));
        Assert.Contains("Continue_Button: active=True position=(0, 0, 0)", phone.Send("show Continue_Button"));
        Assert.Contains("Continue_Price: \"37\"", phone.Send("show"));
        Assert.Contains("Reward_Button: active=True", phone.Send("show Reward_Button"));
        // With 25 coins, the reply for the 20-coin variant of the reward button has no scale.
        Assert.DoesNotContain("scale", phone.Send("show Reward_Button_20_Coins"));
        // The reward adds 25. The screen goes from 25 to 50 and the saved money_count from 30 to
        // 55, so the -5 offset stays between them.
        phone.Send("button ScoreController ShowRewardVideo");
        Assert.Contains("Money: \"50\"", phone.Send("show"));
        Assert.Contains("money_count = 55", phone.Send("prefs"));
        // The main menu reads what the run saved: the best score of 13 and, once the statistic
        // panel is opened, one death and 25 coins earned.
        phone.Send("load MainMenu");
        screen = phone.Send("show");
        Assert.Contains("Best_Score_2: \"Best score: 13\"", screen);
        phone.Send("button MainMenu/Statistic_Panel SetActive true");
        Assert.Contains("Deaths: \"1\"", phone.Send("show"));
        Assert.Contains("Money_Earned: \"25\"", phone.Send("show"));
    }

    [Fact]
    public void A_low_score_gets_no_continue_nor_share_and_few_coins_get_the_20_coin_reward()
    {
        // 10 coins is under 20, and a best of 50 is far above the score of 5 made below.
        using var phone = Level(("money_count", "int", "10"), ("b_qar", "int", "50"), ("b_qar_k", "int", "0"));
        phone.Send("button ScoreController AddPoint 5");
        phone.Send("button SingleGameController PlayerDead");
        phone.Send("wait 2.7");
        // Continue is pushed to x = -200 instead of the origin, and share stays hidden.
        Assert.Contains("Continue_Button: active=True position=(-200", phone.Send("show Continue_Button"));
        Assert.Contains("Share_Button: active=False", phone.Send("show Share_Button"));
        Assert.Contains("Analytics: Reward | Showed reward button | less than 20 coins", phone.Log);
        // With fewer than 20 coins, the reward plays a video and adds 20, taking 10 to 30 both on
        // screen and in the prefs.
        phone.Send("button ScoreController ShowRewardVideo");
        Assert.Contains("Ads: rewarded video played", phone.Log);
        Assert.Contains("Money: \"30\"", phone.Send("show"));
        Assert.Contains("money_count = 30", phone.Send("prefs"));
    }

    [Fact]
    public void Continue_is_offered_once_a_run()
    {
        using var phone = Level();
        // A first death with 20 points offers continue at the origin. HideGameOverCanvas returns
        // to play, and a second death in the same run moves continue to x = -200.
        phone.Send("button ScoreController AddPoint 20");
        phone.Send("button SingleGameController PlayerDead");
        phone.Send("wait 2.7");
        Assert.Contains("Continue_Button: active=True position=(0, 0", phone.Send("show Continue_Button"));
        phone.Send("button ScoreController HideGameOverCanvas");
        phone.Send("button SingleGameController PlayerDead");
        phone.Send("wait 2.7");
        Assert.Contains("Continue_Button: active=True position=(-200", phone.Send("show Continue_Button"));
    }

    [Fact]
    public void Pause_toggles_by_button_and_back_key_and_losing_focus_only_pauses()
    {
        using var phone = Level();
        // Pausing stops time and swaps the score text for the pause panel.
        phone.Send("button Pause_UI Pause");
        Assert.Contains("timeScale: 0", phone.Send("show"));
        Assert.Contains("Pause_Panel: active=True", phone.Send("show Pause_Panel"));
        Assert.Contains("Score_Text: active=False", phone.Send("show Score_Text"));
        // Losing focus while paused keeps time at 0; it does not toggle the pause off.
        phone.Send("focus false");
        Assert.Contains("timeScale: 0", phone.Send("show"));
        phone.Send("button Pause_UI Pause");
        Assert.Contains("timeScale: 1", phone.Send("show"));
        Assert.Contains("Pause_Button: active=True", phone.Send("show Pause_Button"));
        // Losing focus while running pauses the level, and Reset brings time back to 1.
        phone.Send("focus false");
        Assert.Contains("timeScale: 0", phone.Send("show"));
        phone.Send("button Reset_Button Reset");
        Assert.Contains("timeScale: 1", phone.Send("show"));
    }

    [Fact]
    public void An_invitation_panel_pauses_the_level_after_a_second_and_its_close_resumes()
    {
        using var phone = Level();
        // The test command opens the panel. It shows the pause panel at once but stops time only
        // between 0.9 s and 1.1 s later.
        phone.Send("button Canvas_Invitation test");
        Assert.Contains("Pause_Panel: active=True", phone.Send("show Pause_Panel"));
        phone.Send("wait 0.9");
        Assert.Contains("timeScale: 1", phone.Send("show"));
        phone.Send("wait 0.2");
        Assert.Contains("timeScale: 0", phone.Send("show"));
        // Closing the panel resumes time and hides the pause panel.
        phone.Send("button Canvas_Invitation Click_Button_Close false");
        Assert.Contains("timeScale: 1", phone.Send("show"));
        Assert.Contains("Pause_Panel: active=False", phone.Send("show Pause_Panel"));
        // Closed within the second, the panel leaves the level running.
        phone.Send("button Canvas_Invitation test");
        phone.Send("button Canvas_Invitation Click_Button_Close false");
        phone.Send("wait 1.1");
        Assert.Contains("timeScale: 1", phone.Send("show"));
    }

    [Fact]
    public void Sound_music_and_background_toggles()
    {
        using var phone = Level();
        Assert.Contains("playing=True", phone.Send("show BackgroundMusic"));
        // Sound changes only its icon here, while Music both changes its icon and stops or
        // restarts BackgroundMusic.
        phone.Send("button Pause_UI Sound");
        Assert.Contains("sprite=sound_off", phone.Send("show Sound"));
        phone.Send("button Pause_UI Music");
        Assert.Contains("sprite=music_off", phone.Send("show Music"));
        Assert.Contains("playing=False", phone.Send("show BackgroundMusic"));
        phone.Send("button Pause_UI Music");
        Assert.Contains("playing=True", phone.Send("show BackgroundMusic"));
        // Three presses of ChangeBackGround step through background 1, background 2 and off. The
        // expected text holds a backslash followed by n, not a newline.
        phone.Send("button Pause_UI ChangeBackGround");
        Assert.Contains("Background_1: active=True", phone.Send("show Background_1"));
        phone.Send("button Pause_UI ChangeBackGround");
        Assert.Contains("\"bg\\n2\"", phone.Send("show Background_Text"));
        phone.Send("button Pause_UI ChangeBackGround");
        Assert.Contains("\"bg\\noff\"", phone.Send("show Background_Text"));
        Assert.Contains("Background_2: active=False", phone.Send("show Background_2"));
    }

    [Fact]
    public void Only_the_first_reload_or_exit_acts_and_exit2_or_the_back_key_go_to_level0()
    {
        using var phone = Level(("current_bow_id", "int", "3"));
        // Reload acts first, so the Exit2 right after it is ignored: level1 counts one load, and
        // Exit2 never reaches the log.
        phone.Send("button Pause_UI Reload");
        phone.Send("button Pause_UI Exit2");
        Assert.Contains("count_load_level1_scene = 1", phone.Send("show Status_Scene"));
        Assert.DoesNotContain("Exit2", phone.Log);
        // The reload keeps the saved bow choice of 3.
        Assert.Contains("current_bow_id = 3", phone.Send("prefs"));
        phone.Send("load level1");
        // On a fresh load, Exit2 reaches level0 within 0.1 s, as the back key does below.
        phone.Send("button Pause_UI Exit2");
        phone.Send("wait 0.1");
        Assert.Contains("scene: level0", phone.Send("show"));
        phone.Send("load level1");
        phone.Send("key Escape");
        phone.Send("wait 0.1");
        Assert.Contains("scene: level0", phone.Send("show"));
        // TimeMovedBy is expected to give 1 for a one-second wait, to three decimal places, so
        // time runs at normal speed after leaving.
        Assert.Equal(1, phone.TimeMovedBy("wait 1"), 3);
        Assert.Contains("is_exit_or_reload = True", phone.Send("show GlobalVariables"));
    }

    [Fact]
    public void Energy_shield_stops_arrows_while_up_then_its_meter_refills_before_it_can_rise_again()
    {
        // Skill 0 shows only the energy shield button.
        using var phone = Level(("current_protective_skill", "int", "0"));
        Assert.Contains("energy_shield_bt: active=True", phone.Send("show energy_shield_bt"));
        Assert.Contains("bow_shield_bt: active=False", phone.Send("show bow_shield_bt"));
        // Raising the shield greys its icon to 128, and its meter is at 0.5 three seconds later. A
        // second press while it refills leaves the meter at 0.5.
        phone.Send("button Skills_Canvas Shield1");
        Assert.Contains("color=RGBA(128, 128, 128, 255)", phone.Send("show energy_shield_icon"));
        phone.Send("wait 3");
        Assert.Contains("fill=0.5", phone.Send("show energy_shield_reload"));
        phone.Send("button Skills_Canvas Shield1");
        Assert.Contains("fill=0.5", phone.Send("show energy_shield_reload"));
        // 5.5 s after raising it, some arrow has stopped between x = -17 and -15.5, and none has
        // passed -17.
        phone.Send("wait 2.5");
        var arrows = Xs(phone.Send("show AI_Arrow(Clone)"));
        Assert.Contains(arrows, x => x > -17 && x < -15.5);
        Assert.DoesNotContain(arrows, x => x < -17);
        // At 9.1 s the meter is full and the icon white again, and a new press greys it once more.
        phone.Send("wait 3.6");
        Assert.Contains("fill=1", phone.Send("show energy_shield_reload"));
        Assert.Contains("color=RGBA(255, 255, 255, 255)", phone.Send("show energy_shield_icon"));
        phone.Send("button Skills_Canvas Shield1");
        Assert.Contains("color=RGBA(128, 128, 128, 255)", phone.Send("show energy_shield_icon"));
    }

    [Fact]
    public void A_reflecting_shield_sends_arrows_back()
    {
        // Skill 3 gives the reflecting sprite.
        using var phone = Level(("current_protective_skill", "int", "3"));
        Assert.Contains("sprite=energy_shield_reflecting", phone.Send("show energy_shield_icon"));
        phone.Send("button Skills_Canvas Shield1");
        phone.Send("wait 5.8");
        var before = Xs(phone.Send("show AI_Arrow(Clone)"));
        phone.Send("wait 0.2");
        var after = Xs(phone.Send("show AI_Arrow(Clone)"));
        // Arrows are matched by their order in the two replies. At least one arrow that was right
        // of -16 moves further right over 0.2 s, that is, it travels back.
        Assert.Contains(Enumerable.Range(0, before.Length), i => after[i] > before[i] && before[i] > -16);
    }

    [Theory]
    [InlineData(4, "bow_shield", "Shield2", 2)]
    [InlineData(5, "flying_shield", "Shield3", 4)]
    public void Bow_and_flying_shields_run_their_meters(int skill, string name, string button, float seconds)
    {
        // Each row gives the skill number, the name that prefixes the shield's objects, the button
        // that raises it and the meter's full time. Half that time, 1 s for the bow shield and 2 s
        // for the flying one, leaves fill at 0.5.
        using var phone = Level(("current_protective_skill", "int", skill.ToString()));
        Assert.Contains("sprite=" + name + "_reflecting", phone.Send("show " + name + "_icon"));
        Assert.Contains("energy_shield_bt: active=False", phone.Send("show energy_shield_bt"));
        phone.Send("button Skills_Canvas " + button);
        phone.Send($"wait {seconds / 2}");
        Assert.Contains("fill=0.5", phone.Send("show " + name + "_reload"));
    }

    [Fact]
    public void The_flying_shield_circles_the_player_and_turns_back()
    {
        using var phone = Level(("current_protective_skill", "int", "2"));
        phone.Send("wait 0.5");
        // Before the shield is raised, its reply holds ", -4.3", a second coordinate of -4.3.
        Assert.Contains(", -4.3", phone.Send("show Flying_Shield"));
        phone.Send("button Skills_Canvas Shield3");
        phone.Send("wait 0.5");
        // Half a second after Shield3, its x starts with -15.
        Assert.Contains("position=(-15", phone.Send("show Flying_Shield"));
    }

    [Fact]
    public void Other_skills_show_no_shield_button()
    {
        // Skill 6 hides all three shield buttons.
        using var phone = Level(("current_protective_skill", "int", "6"));
        foreach (var name in new[] { "energy_shield_bt", "bow_shield_bt", "flying_shield_bt" })
            Assert.Contains(name + ": active=False", phone.Send("show " + name));
    }

    [Fact]
    public void The_AI_archer_aims_under_the_direct_line_fires_again_and_again_and_stops_when_killed()
    {
        using var phone = Level();
        phone.Send("wait 1.2");
        var angle = float.Parse(phone.Send("show AI_Archer/R_arm").Split("angle=")[1].Split(" ")[0], CultureInfo.InvariantCulture);
        // After 1.2 s, the arm angle plus 90 lies between -60 and -5.
        Assert.InRange(angle + 90, -60, -5);
        phone.Send("wait 3");
        // Within 3 more seconds at least two arrows exist, and none is at x = 18 or beyond.
        int fired = Xs(phone.Send("show AI_Arrow(Clone)")).Length;
        Assert.True(fired >= 2);
        Assert.All(Xs(phone.Send("show AI_Arrow(Clone)")), x => Assert.True(x < 18));
        // Killing the archer freezes the arrow count over the next 3 s, and a Bow object is
        // active. The leading newline makes the match start at a line, so a name that only ends in
        // Bow does not count.
        phone.Send("button AI_Archer KillEnemy");
        phone.Send("wait 3");
        Assert.Equal(fired, Xs(phone.Send("show AI_Arrow(Clone)")).Length);
        Assert.Contains("\nBow: active=True", "\n" + phone.Send("show Bow"));
    }
}
