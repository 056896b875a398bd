/*
 * Drives one to three host processes through the lobby, using the relay each test gets from
 * OnlineTests. The tests cover the settings panel, the invitation buttons, and signing in with and
 * without a relay. They also cover quick matches that pair two searching phones, leaving a search,
 * and invitations that are accepted, declined or pile up. Each check reads a "show" answer or the
 * process log, and waits on the network go through Until.
 */
using Xunit;

public class LobbyTests : OnlineTests
{
    [Fact]
    public void Lobby_start_shows_the_settings_panel_with_full_invitation_buttons_and_a_return_flashes_the_waiting_bar()
    {
        using var phone = Phone("Alice");
        Assert.Contains("Settings_panel: active=True", phone.Send("show Settings_panel"));
        Assert.Contains("RGBA(255, 255, 255, 255)", phone.Send("show Button_Create_inv"));
        Assert.Contains("RGBA(255, 255, 255, 255)", phone.Send("show Button_Show_invi"));
        // After focus returns, the log holds the focus message, and by the time the answer arrives
        // the waiting bar and the blocker are hidden.
        phone.Send("focus true");
        Assert.Contains("ФОКУС ПОЯВИЛСЯ", phone.Log);
        Assert.Contains("active=False", phone.Send("show Wait_plashka"));
        Assert.Contains("active=False", phone.Send("show Panel_Blocker"));
    }

    [Fact]
    public void With_invitations_off_their_buttons_are_dimmed_and_do_nothing()
    {
        // Starts in the Init scene with the invitation pref saved as 0, then loads Main; alpha 127
        // instead of 255 marks the dimmed buttons.
        using var phone = Phone("Alice", "Init", ("invitation", "int", "0"));
        phone.Send("load Main");
        Assert.Contains("RGBA(255, 255, 255, 127)", phone.Send("show Button_Create_inv"));
        Assert.Contains("RGBA(255, 255, 255, 127)", phone.Send("show Button_Show_invi"));
        // Pressing both dimmed buttons must leave the settings panel open and the progress panel
        // hidden.
        phone.Send("button Main_UI Button_Click_Create_invitation");
        phone.Send("button Main_UI Button_Click_Show_invitation");
        Assert.Contains("Settings_panel: active=True", phone.Send("show Settings_panel"));
        Assert.Contains("Progress_Prog: active=False", phone.Send("show Progress_Prog"));
    }

    [Fact]
    public void Multiplayer_button_signs_in_and_opens_the_connect_panel()
    {
        using var phone = Phone("Alice");
        // The waiting panel shows as soon as the button is pressed; SignIn presses it again and
        // waits for the find-friend button.
        phone.Send("button Main_UI Button_Click_Multiplaer");
        Assert.Contains("Pane_Wait: active=True", phone.Send("show Pane_Wait"));
        SignIn(phone);
        foreach (var button in new[] { "Button_Show_invi", "Button_Create_inv" })
            Assert.Contains(button + ": active=True", phone.Send("show " + button));
        Assert.Contains("Pane_Wait: active=False", phone.Send("show Pane_Wait"));
    }

    [Fact]
    public void Without_a_relay_sign_in_fails_and_ok_resets_the_panels()
    {
        // The relay is stopped before the phone starts, so sign-in cannot succeed; the base
        // Dispose later calls Stop a second time.
        relay.Stop();
        using var phone = Phone("Alice");
        phone.Send("button Main_UI Button_Click_Multiplaer");
        var failed = phone.Until("show Text_Connec_failed", "active=True");
        // The answer shows the message's line break as a backslash followed by n.
        Assert.Contains("Connection failed...\\nCheck your internet connection :(", failed);
        Assert.Contains("Settings_panel: active=False", phone.Send("show Settings_panel"));
        phone.Send("button Main_UI Button_Click_OK");
        Assert.Contains("Panel_Connect: active=False", phone.Send("show Panel_Connect"));
        Assert.Contains("Text_Connec_failed: active=False", phone.Send("show Text_Connec_failed"));
    }

    [Fact]
    public void Two_players_searching_at_once_meet_in_the_match_on_opposite_sides()
    {
        using var alice = Phone("Alice");
        using var bob = Phone("Bob");
        SignIn(alice);
        SignIn(bob);
        // At first only this phone is searching, so its progress panel shows; the second phone's
        // search completes the pair.
        alice.Send("button Main_UI Button_Click_Find_Opponent");
        Assert.Contains("Settings_panel: active=False", alice.Send("show Settings_panel"));
        Assert.Contains("Progress_Prog: active=True", alice.Send("show Progress_Prog"));
        bob.Send("button Main_UI Button_Click_Find_Opponent");
        alice.Until("show", "scene: MainGame_2");
        bob.Until("show", "scene: MainGame_2");
        // The phone that searched first gets the true camera orientation, and the second phone
        // gets the false one.
        Assert.Contains("MainCamera_orientation = True", alice.Send("show Status_Scene"));
        Assert.Contains("MainCamera_orientation = False", bob.Send("show Status_Scene"));
    }

    [Fact]
    public void Closing_a_search_leaves_it_and_resets_the_panels()
    {
        using var alice = Phone("Alice");
        using var bob = Phone("Bob");
        SignIn(alice);
        SignIn(bob);
        alice.Send("button Main_UI Button_Click_Find_Opponent");
        alice.Send("button Main_UI Button_Click_Close");
        Assert.Contains("Panel_Connect: active=False", alice.Send("show Panel_Connect"));
        Assert.Contains("Analytics: Multiplayer | Close connection", alice.Log);
        // Real sleeps let the relay handle the leave before the second phone searches. After half
        // a second of its scene time no match has formed, so both phones stay in Main.
        System.Threading.Thread.Sleep(200);
        bob.Send("button Main_UI Button_Click_Find_Opponent");
        System.Threading.Thread.Sleep(200);
        bob.Send("wait 0.5");
        // The trailing space keeps "Main" from matching MainMenu or MainGame_2.
        Assert.Contains("scene: Main ", bob.Send("show"));
        Assert.Contains("scene: Main ", alice.Send("show"));
    }

    [Fact]
    public void An_invitation_shows_on_the_other_phone_and_play_takes_both_to_the_match()
    {
        using var alice = Phone("Alexander_the_Great");
        // The invitee starts in MainMenu and never calls SignIn; 2.1 seconds of its scene time
        // pass before the invitation is sent.
        using var bob = Phone("Bob", "MainMenu");
        bob.Send("wait 2.1");
        SignIn(alice);
        alice.Send("button Main_UI Button_Click_Create_invitation");
        Assert.Contains("Progress_Prog: active=True", alice.Send("show Progress_Prog"));
        // The long name shows as its first nine characters followed by three dots.
        Assert.Contains("Alexander... challenges you!", bob.Until("show Someone_Text", "challenges"));
        bob.Send("wait 0.3");
        Assert.Contains("playing=True", bob.Send("show Canvas_Invitation"));
        Assert.Contains("Panel_Blocker: active=True", bob.Send("show Panel_Blocker"));
        // Play first shows the waiting bar while the phone is still in Main. It then moves the
        // invitation panel to height 1500 before both phones load the match.
        bob.Send("button Canvas_Invitation Click_Button_Play");
        bob.Send("wait 0.1");
        Assert.Contains("Wait_plashka: active=True", bob.Send("show Wait_plashka"));
        Assert.Contains("scene: Main ", bob.Send("show"));
        bob.Send("wait 0.2");
        Assert.Contains("position=(0, 1500, 0)", bob.Send("show Panel_Invitation"));
        bob.Until("show", "scene: MainGame_2");
        alice.Until("show", "scene: MainGame_2");
    }

    [Fact]
    public void A_declined_invitation_fails_on_the_inviters_phone_whose_ok_leaves_the_room()
    {
        using var alice = Phone("Alice");
        using var bob = Phone("Bob");
        bob.Send("wait 2.1");
        SignIn(alice);
        alice.Send("button Main_UI Button_Click_Create_invitation");
        bob.Until("show Someone_Text", "challenges");
        // Closing the invitation and letting 1.1 seconds pass turns the inviter's text to "Failed
        // :(", and OK on the inviter closes the panel.
        bob.Send("button Canvas_Invitation Click_Button_Close");
        bob.Send("wait 1.1");
        Assert.Contains("\"Failed :(\"", alice.Until("show Text_Connec_failed", "active=True"));
        alice.Send("button Main_UI Button_Click_OK");
        Assert.Contains("Panel_Connect: active=False", alice.Send("show Panel_Connect"));
        Assert.Contains("Panel_Blocker: active=False", bob.Send("show Panel_Blocker"));
    }

    [Fact]
    public void Several_invitations_show_their_count_and_show_accepts_the_waiting_one()
    {
        using var alice = Phone("Alice");
        using var carol = Phone("Carol");
        using var bob = Phone("Bob", "MainMenu");
        bob.Send("wait 2.1");
        SignIn(alice);
        alice.Send("button Main_UI Button_Click_Create_invitation");
        bob.Until("show Someone_Text", "challenges");
        SignIn(carol);
        carol.Send("button Main_UI Button_Click_Create_invitation");
        // A second invitation switches the invitee to the count text, here showing 2.
        Assert.Contains("You have 2 invitations!", bob.Until("show More_Someone_Text", "2 invitations"));
        // Show accepts the invitation that came first, so the first inviter joins the match and
        // the second stays in Main.
        bob.Send("button Canvas_Invitation Click_Button_Show");
        bob.Until("show", "scene: MainGame_2");
        alice.Until("show", "scene: MainGame_2");
        Assert.Contains("scene: Main ", carol.Send("show"));
    }

    [Fact]
    public void Closing_the_several_invitations_panel_declines_them_all()
    {
        using var alice = Phone("Alice");
        using var carol = Phone("Carol");
        using var bob = Phone("Bob", "MainMenu");
        bob.Send("wait 2.1");
        SignIn(alice);
        SignIn(carol);
        alice.Send("button Main_UI Button_Click_Create_invitation");
        carol.Send("button Main_UI Button_Click_Create_invitation");
        bob.Until("show More_Someone_Text", "2 invitations");
        // Closing the count panel and letting 1.1 seconds pass declines both invitations, so each
        // inviter's failure text reads "Failed :(".
        bob.Send("button Canvas_Invitation Click_Button_Close_Show_Inv");
        bob.Send("wait 1.1");
        alice.Until("show Text_Connec_failed", "Failed :(");
        carol.Until("show Text_Connec_failed", "Failed :(");
    }
}
