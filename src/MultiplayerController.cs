using System.Collections.Generic;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

/// <summary>
/// Persistent link to the Play Games service: sign-in, rooms, invitations and the match messages.
/// </summary>
public class MultiplayerController : MonoBehaviour
{
    public static MultiplayerController Instance { get; private set; }

    public string my_nik_name;
    public string nik_name_enemy;
    public float lastUpdateTime;

    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void TrySilentSignIn() { }
    public void SignInAndStartMPGame() { }
    public void StartMatchMaking() { }
    public void StartMatchMaking_Create_invitation() { }
    public void Show_invitation() { }
    public void AcceptInvitation_Click_Play() { }
    public void AcceptInvitation_Click_Cancel() { }
    public void LeaveGame() { }

    public string GetMyParticipantId() { return string.Empty; }
    public List<Participant> GetAllPlayers() { return new List<Participant>(); }
    public void Send_Rot_Ruka(float angle, float distance) { }
    public void Fire_strela(float angle, float distance, float force_x, float force_y) { }
    public void Send_Dead_Enemy_inet() { }
    public void M_Send_Confirmation_Dead() { }
    public void UPDATE_FOR_FUTURE() { }
}
