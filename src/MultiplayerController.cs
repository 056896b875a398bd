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

    // Message types: the first byte of each message; the floats of its values follow.
    const byte ROT_RUKA = 1, FIRE = 2, DEAD = 3, CONFIRMATION_DEAD = 4, VERSION = 5;
    // This build's version: a newer one on the other phone means this one must update.
    public const int version = 1;

    void Send(byte type, params float[] values)
    {
        var data = new byte[1 + 4 * values.Length];
        data[0] = type;
        for (int i = 0; i < values.Length; i++)
            System.BitConverter.GetBytes(values[i]).CopyTo(data, 1 + 4 * i);
        Games.SendMessageToAll(data);
    }

    public void Send_Rot_Ruka(float angle, float distance)
    {
        Send(ROT_RUKA, angle, distance);
    }

    public void Fire_strela(float angle, float distance, float force_x, float force_y)
    {
        Send(FIRE, angle, distance, force_x, force_y);
    }

    public void Send_Dead_Enemy_inet()
    {
        Send(DEAD);
    }

    public void M_Send_Confirmation_Dead()
    {
        Send(CONFIRMATION_DEAD);
    }

    public void UPDATE_FOR_FUTURE()
    {
        Send(VERSION, version);
    }

    public void OnParticipantLeft(Participant participant)
    {
        if (Game_Controller.Instance)
            Game_Controller.Instance.Leave_Game_happened(participant == null ? string.Empty : participant.ParticipantId);
    }

    /// <summary>
    /// Hands what the other phone sent to the match scripts; an archer that is gone until its
    /// respawn misses it.
    /// </summary>
    public void OnRealTimeMessageReceived(string senderId, byte[] data)
    {
        lastUpdateTime = Time.time;
        System.Func<int, float> value = i => System.BitConverter.ToSingle(data, 1 + 4 * i);
        switch (data[0])
        {
            case ROT_RUKA:
                if (Game_EnemyReceiver.Instance)
                    Game_EnemyReceiver.Instance.SetHands(value(0), value(1));
                break;
            case FIRE:
                if (Game_EnemyReceiver.Instance)
                    Game_EnemyReceiver.Instance.SetLanchArrow(value(0), value(1), value(2), value(3));
                break;
            case DEAD:
                if (PlayerHP.Instance)
                    PlayerHP.Instance.Call_Dead_INET();
                break;
            case CONFIRMATION_DEAD:
                if (EnemyHP.Instance)
                    EnemyHP.Instance.TakeDamage(EnemyHP.Instance.hp);
                break;
            case VERSION:
                if (value(0) > version)
                    Game_UI_Button_Controller.Instance.Open_Massage_Panel(false);
                break;
        }
    }

    #endregion
}
