/*
 * Runs the two-player match in the scene. On start it reads the room's participants from
 * MultiplayerController. Each frame it then sends the local archer's aim every 0.16 s and checks
 * once a second whether the opponent has been silent for 10 s. Shots, death messages and every
 * exit path are forwarded to MultiplayerController. Leaving clears _multiplayerReady, which stops
 * the per-frame sending, and the "Main" scene is loaded through the scene loader. It also spawns
 * the local and remote archers at mirrored positions and registers them in Status_Scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Multiplayer;


using UnityEngine.SceneManagement;



using System.Threading;




using Assets.All_Scripts;

public class Game_Controller : MonoBehaviour {

    public static Game_Controller Instance { get; private set; }

    [SerializeField]
    private Text text_info;

    [SerializeField]
    private Text _title;

    /// <summary>
    /// Seconds without any packet from the opponent before the match is treated as abandoned.
    /// </summary>
    private float timeOutThreshold = 10.0f;



    private float _timeOutCheckInterval = 1.0f;

    /// <summary>
    /// Gates the per-frame send, the timeout check and outgoing shots; it is set once setup has
    /// read the participants and cleared whenever the room is left.
    /// </summary>
    private bool _multiplayerReady = false;

    private string _myParticipantId;
    private string _oponentParticipantId;

    private float _nextBroadcastTime = 0.0f;

    private bool status_start_timer_ping = true;



    /// <summary>
    /// Only the exit button sets this, and the next Update clears it together with
    /// _multiplayerReady.
    /// </summary>
    private bool _multiplayerGame = false;

    private float _nextTimeoutCheck = 0.0f;



    private string activ_enemy_ID;

    public float ping_value;

    public byte _myNumberParticipantId = 0;

    private float buf_time = 0f;

    private bool status_Timer_one_min = false;
    private float timer_one_min = 0f;


    public GameObject new_playerSender_prefab;
    public GameObject new_enemyReceiver_prefab;


    /// <summary>
    /// Index of the local player in the list returned by GetAllPlayers.
    /// </summary>
    private byte my_number_order_goog_mas;

    public byte A_my_number_order_goog_mas
    {
        get
        {
            return my_number_order_goog_mas;
        }
    }

    private void Awake()
    {
        Instance = this;
    }


    void Start()
    {
        Status_Scene.Inst.score_left = 0;
        Status_Scene.Inst.score_right = 0;
        SetupMultiplayerGame();
        DOVirtual.DelayedCall(0.5f, delegate {

            MultiplayerController.Instance.UPDATE_FOR_FUTURE();
        });
    }

    /// <summary>
    /// One-shot guard, so repeated clicks neither leave the room nor schedule the scene load twice.
    /// </summary>
    bool _stat_Exit_room_Button_Click = true;
    public void Exit_room_Button_Click()
    {

        if (_stat_Exit_room_Button_Click)
        {
            _stat_Exit_room_Button_Click = false;

            _multiplayerGame = true;
            
            MultiplayerController.Instance.LeaveGame();

            DOVirtual.DelayedCall(1f, () => {
                SELNONO_ScenesLoader.Instance.Load_Scene("Main", true);
            });

        }
        

    }



    /// <summary>
    /// Shows the opponent-left message panel, then leaves the room through CheckForMPGameOver and
    /// LeaveMPGame.
    /// </summary>
    public void Leave_Game_happened(string id_leavd_p)
    {

        _title.text = "Ваш противник покинул игру ";
        Game_UI_Button_Controller.Instance.Open_Massage_Panel(true);
        CheckForMPGameOver();

    }

    void CheckForTimeOuts()
    {
        // Example: at Time.time 25 with the last packet at 14, 14 < 15, so the opponent counts as
        // gone.
        if (MultiplayerController.Instance.lastUpdateTime < Time.time - timeOutThreshold)
        {
            Leave_Game_happened(activ_enemy_ID);
        }


    }

    private void SetupMultiplayerGame()
    {
        _myParticipantId = MultiplayerController.Instance.GetMyParticipantId();


        List<Participant> allPlayers = MultiplayerController.Instance.GetAllPlayers();

        // The side number ends up holding the value set by the last entry in the list: with [me,
        // opponent] it goes 0 then 1, and with [opponent, me] it goes 1 then 0.
        for (int i = 0; i < allPlayers.Count; i++)
        {


            string pidTmp = allPlayers[i].ParticipantId;
            if (pidTmp != _myParticipantId)
            {
                _myNumberParticipantId = 1;//отвечает за то, в какую сторс стоит вставать игрокам. левая сторона - 0, правая сторона - 1
                _oponentParticipantId = pidTmp;//  ну тут ясно контроллер противника

                MultiplayerController.Instance.nik_name_enemy = allPlayers[i].DisplayName;

            }
            else
            {
                my_number_order_goog_mas = (byte)i;
                _myNumberParticipantId = 0;

                MultiplayerController.Instance.my_nik_name = allPlayers[i].DisplayName;
            }
        }

        Game_UI_Button_Controller.Instance.Set_Nick_Names_Players();

        _multiplayerReady = true;

    }


    void Update()
    {
        if (_multiplayerReady)
            DoMultiplayerUpdate();

        // Clearing both flags here stops DoMultiplayerUpdate from the frame after the exit button
        // is pressed.
        if (_multiplayerGame)
        {
            _multiplayerReady = false;
            _multiplayerGame = false;
        }

          
    }

    void DoMultiplayerUpdate()
    {
        ///У каждого игрока строго по времени идет имитация нажатия кнопки, на самом деле тут идет показатель того,
        ///что игрок жив.

        // Timeout any participants we haven't heard from recently
    
        if (Time.time > _nextTimeoutCheck)
        {
            CheckForTimeOuts();
            _nextTimeoutCheck = Time.time + _timeOutCheckInterval;
        }

        // Is it time to broadcast our state again?
        if (Time.time > _nextBroadcastTime)
        {

            Update_Ruka_rotet();

            // 0.16 s is the same window Game_EnemyReceiver uses to interpolate, so the receiving
            // side lerps between consecutive aim packets.
            _nextBroadcastTime = Time.time + 0.16f;
        }
    }

    void Update_Ruka_rotet()
    {

        MultiplayerController.Instance.Send_Rot_Ruka(Game_PlayerSender.Instance.angle_default, Game_PlayerSender.Instance.distance_defoult);

    }

    public void Fire_strela(float angle, float distance , float force_x, float force_y)
    {
        if (_multiplayerReady)
        {
            MultiplayerController.Instance.Fire_strela(angle, distance, force_x, force_y);
        }

    }




    void CheckForMPGameOver()
    {
        LeaveMPGame();
    }

    
    void LeaveMPGame()
    {
        MultiplayerController.Instance.LeaveGame();
        // The room is left: no more timeout checks or aim sends.
        _multiplayerReady = false;

        // LeftRoomConfirmed is scheduled only when the exit button has set _multiplayerGame and
        // Update has not cleared it yet; otherwise no scene load follows from here.
        if (_multiplayerGame)
            Invoke("LeftRoomConfirmed", 1.0f);
    }


    public void LeftRoomConfirmed()
    {
        // The Status_Scene flag makes the load happen once, and it is reset before loading.
        if (Status_Scene.Inst.stat_exit_mainGame)
        {
            Status_Scene.Inst.stat_exit_mainGame = false;

            SELNONO_ScenesLoader.Instance.Load_Scene("Main", true);
        }


    }





    public void Exit_MP_Game_erly()
    {
        MultiplayerController.Instance.LeaveGame();
    }


    public void Create_New_Player()
    {


        GameObject obj_playerSender;



        obj_playerSender = Instantiate(new_playerSender_prefab);

        // Left-side spawn point; Create_New_Enemy uses the mirrored x of 18.
        obj_playerSender.transform.position = new Vector3(-18f, -9.3f, 0f);


        obj_playerSender.name = "Player_I_D";



        // Registers the new archer in Status_Scene and raises its health and
        // first-shot-after-death flags.
        Status_Scene.Inst.new_player_gameObj = obj_playerSender;
       Status_Scene.Inst.status_HP_player = true;
        Status_Scene.Inst.status_first_shot_after_dead = true;

    }

    public void Create_New_Enemy()
    {

        GameObject obj_enemyReceiver;
        obj_enemyReceiver = Instantiate(new_enemyReceiver_prefab);

        obj_enemyReceiver.transform.position = new Vector3(18f, -9.3f, 0f);



        obj_enemyReceiver.name = "Enemy_archer_D";




        // Only the object reference is recorded here; the enemy health flag is set by
        // Game_EnemyReceiver's respawn timer.
        Status_Scene.Inst.new_enemy_gameObj = obj_enemyReceiver;


    }

    public void Send_Dead_Enemy()
    {
        MultiplayerController.Instance.Send_Dead_Enemy_inet();
    }

    public void Send_Confirmation_Dead()
    {
        MultiplayerController.Instance.M_Send_Confirmation_Dead();

    }

}
