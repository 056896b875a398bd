/*
 * Checks the start-up path from the Init scene to the main menu, the saved invitation choice, and
 * the IsSameOrSubclassOf extension on Type.
 */
using System;
using DG.Tweening;
using Xunit;

public class StartTests
{
    [Fact]
    public void First_launch_saves_invitations_on_and_the_main_menu_follows_after_three_seconds()
    {
        using var phone = new GameHost();
        Assert.Contains("scene: Init", phone.Send("show"));
        // Init holds past 2.96 s, MainMenu is up by 3.06 s, and a missing invitation pref is saved
        // as 1.
        phone.Send("wait 2.96");
        Assert.Contains("scene: Init", phone.Send("show"));
        phone.Send("wait 0.1");
        Assert.Contains("scene: MainMenu", phone.Send("show"));
        Assert.Contains("invitation = 1", phone.Send("prefs"));
        Assert.Contains("GlobalVariables.invitation = True", phone.Send("show GlobalVariables"));
        Assert.Contains("Game_Sound_Controller: active=True", phone.Send("show Game_Sound_Controller"));
        phone.Send("load Init");
        // Reloading Init must not add a second Game_Sound_Controller: exactly one reply line
        // starts with its name.
        Assert.Single(phone.Send("show Game_Sound_Controller").Split('\n'), l => l.StartsWith("Game_Sound_Controller:"));
    }

    [Fact]
    public void A_saved_choice_of_no_invitations_turns_them_off()
    {
        using var phone = new GameHost(null, null, ("invitation", "int", "0"));
        Assert.Contains("GlobalVariables.invitation = False", phone.Send("show GlobalVariables"));
        Assert.Contains("invitation = 0", phone.Send("prefs"));
    }

    [Fact]
    public void IsSameOrSubclassOf_holds_for_the_type_and_its_subclasses_only()
    {
        Assert.True(typeof(Exception).IsSameOrSubclassOf(typeof(Exception)));
        Assert.True(typeof(ArgumentException).IsSameOrSubclassOf(typeof(Exception)));
        Assert.False(typeof(string).IsSameOrSubclassOf(typeof(Exception)));
    }
}
