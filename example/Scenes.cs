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

    static void MainMenuScene()
    {
        Camera();
    }
}
