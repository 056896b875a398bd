using System.Collections.Generic;
using Assets.All_Scripts;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

/// <summary>
/// Persistent link to the Play Games service: sign-in, rooms, invitations and the match messages.
/// </summary>
public class MultiplayerController : MonoBehaviour, IRoomListener
{
    public static MultiplayerController Instance { get; private set; }

    public string my_nik_name;
    public string nik_name_enemy;
    public float lastUpdateTime;

    // Invitations that came in and are not answered yet.
    readonly List<Invitation> invitations = new List<Invitation>();

    static PlayGamesPlatform Games
    {
        get { return PlayGamesPlatform.Instance; }
    }

    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        Games.OnInvitationReceived = OnInvitationReceived;
    }

    #region Lobby

    public void TrySilentSignIn()
    {
        if (!Games.IsAuthenticated)
            Games.Authenticate(success => { });
    }

    /// <summary>
    /// Signs in if needed, then opens the lobby's connect panel, or its failure panel.
    /// </summary>
    public void SignInAndStartMPGame()
    {
        if (Games.IsAuthenticated)
        {
            Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("open_connect_panel");
            return;
        }
        Games.Authenticate(success =>
        {
            Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel(success ? "open_connect_panel" : "open_connect_panel_hide_settings_panel_and_Text_Connec_failed");
        });
    }

    public void StartMatchMaking()
    {
        Games.CreateQuickGame(this);
    }

    public void StartMatchMaking_Create_invitation()
    {
        Games.CreateWithInvitation(this);
    }

    /// <summary>
    /// Accepts the first waiting invitation, as a pick in the invitation inbox does.
    /// </summary>
    public void Show_invitation()
    {
        if (invitations.Count == 0)
            return;
        Games.AcceptInvitation(invitations[0].InvitationId, this);
        invitations.RemoveAt(0);
    }

    public void AcceptInvitation_Click_Play()
    {
        Show_invitation();
    }

    public void AcceptInvitation_Click_Cancel()
    {
        foreach (var invitation in invitations)
            Games.DeclineInvitation(invitation.InvitationId);
        invitations.Clear();
    }

    public void LeaveGame()
    {
        Games.LeaveRoom();
    }

    /// <summary>
    /// One waiting invitation shows its panel; with more, the "several invitations" panel shows
    /// instead.
    /// </summary>
    void OnInvitationReceived(Invitation invitation)
    {
        invitations.Add(invitation);
        if (invitations.Count == 1)
        {
            Canvas_Invitation_Controller.Instance.Show_Canvas_invitation(true, invitation.Inviter.DisplayName);
        }
        else
        {
            Canvas_Invitation_Controller.Instance.Show_Canvas_invitation(false, string.Empty);
            Canvas_Invitation_Controller.Instance.Show_More_invitation(true, invitations.Count);
        }
    }

    /// <summary>
    /// The first participant of a room plays the left side. The invitation's waiting bar ends
    /// either way.
    /// </summary>
    public void OnRoomConnected(bool success)
    {
        Canvas_Invitation_Controller.Instance.Show_plashka_waiting(false);
        if (success)
        {
            Status_Scene.Inst.MainCamera_orientation = GetAllPlayers()[0].ParticipantId == GetMyParticipantId();
            lastUpdateTime = Time.time;
            SELNONO_ScenesLoader.Instance.Load_Scene("MainGame_2", true);
        }
        else
        {
            Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("open_connect_panel_hide_settings_panel_and_Text_Connec_failed");
        }
    }

    #endregion

    #region Match

    public string GetMyParticipantId()
    {
        return Games.GetSelf().ParticipantId;
    }

    public List<Participant> GetAllPlayers()
    {
        return Games.GetConnectedParticipants();
    }

    public void Send_Rot_Ruka(float angle, float distance) { }
    public void Fire_strela(float angle, float distance, float force_x, float force_y) { }
    public void Send_Dead_Enemy_inet() { }
    public void M_Send_Confirmation_Dead() { }
    public void UPDATE_FOR_FUTURE() { }

    public void OnParticipantLeft(Participant participant) { }

    public void OnRealTimeMessageReceived(string senderId, byte[] data)
    {
        lastUpdateTime = Time.time;
    }

    #endregion
}
