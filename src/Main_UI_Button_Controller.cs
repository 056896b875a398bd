/*
 * Drives the main menu's multiplayer panel. Its buttons start sign-in, random matchmaking or the
 * invitation flows on MultiplayerController, and Open_Multiplaer_Panel switches the panel between
 * states by a string key. Flags on Status_Scene record which flow is running. Button_Click_Close
 * and Button_Click_OK read them to decide whether to cancel an invitation or leave the room, and
 * the failure state picks its message from them. Invitation buttons act, and show at full opacity,
 * only while GlobalVariables.invitation is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using UnityEngine.SceneManagement;
using GooglePlayGames;



using Assets.All_Scripts;




public class Main_UI_Button_Controller : MonoBehaviour
{

    public static Main_UI_Button_Controller Instance { get; private set; }


    /// <summary>
    /// Parts of the connect panel that each state of Open_Multiplaer_Panel shows or hides.
    /// </summary>
    [SerializeField]
    GameObject Panel_Connect,
        Button_Find_Friend,
        Progress_Prog,
        Text_Connec_failed,
        Button_OK,
        Pane_Wait,

        Button_Show_invi,
        Button_Create_inv,

        Settings_panel;

    [SerializeField]
    Image Panel_background;

    /// <summary>
    /// Background sprites for the three connect-panel states: choice buttons, waiting and failure.
    /// </summary>
    [Header("--- panels sprites ---")]
    [SerializeField]
    Sprite sp_panel_3_button;
    [SerializeField]
    Sprite sp_panel_waite_connect;
    [SerializeField]
    Sprite sp_panel_faild_ok;

    void Awake()
    {
        Instance = this;
    }


    void Start()
    {
        // Records the active scene for other scripts that read Status_Scene.
        Status_Scene.Inst.what_is_this_scene = "Main";

        Settings_panel.SetActive(true);

        // Alpha 127 shows the invitation buttons at about half opacity when invitations are off.
        if (GlobalVariables.invitation)
        {
            Button_Show_invi.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            Button_Create_inv.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        }
        else
        {
            Button_Show_invi.GetComponent<Image>().color = new Color32(255, 255, 255, 127);
            Button_Create_inv.GetComponent<Image>().color = new Color32(255, 255, 255, 127);
        }

    }

    /// <summary>
    /// Only regaining focus starts the waiting-plate routine; losing focus just logs.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            Debug.Log("<<<<<<<<<<<<    ФОКУС ПОЯВИЛСЯ >>>>>>>>>>>>>");
            StartCoroutine(Is_Active_Waiting_Panel_Afier());
        }
        else
        {
            Debug.Log("<<<<<<<<<<<<    ФОКУС БЫЛ ПОТЕРЕН >>>>>>>>>>>>>");
        }
    }

    /// <summary>
    /// The loop has no yield, so the waiting plate is hidden again in the same frame that shows it.
    /// </summary>
    IEnumerator Is_Active_Waiting_Panel_Afier()
    {
        Canvas_Invitation_Controller.Instance.Show_plashka_waiting(true);


        for (int i = 0; i < 3; i++)
        {
            if (Progress_Prog.activeSelf || Text_Connec_failed.activeSelf || !Settings_panel.activeSelf)
                break;

        }

        Canvas_Invitation_Controller.Instance.Show_plashka_waiting(false);

        yield break;
    }

    #region First_part_Selecting_play_mode



    public void Button_Click_Multiplaer()
    {

        Open_Multiplaer_Panel("open_panel_wait");

        MultiplayerController.Instance.SignInAndStartMPGame();
    }


    public void Button_Click_Find_Opponent()
    {
        // status_MatchMaking false marks random matchmaking as running, which tells
        // Button_Click_Close to leave the room.
        Status_Scene.Inst.status_order_invitation = true;

        Pane_Wait.SetActive(false);


        Status_Scene.Inst.status_MatchMaking = false;
        Status_Scene.Inst.status_Close_mMatch = true;
        

        // The settings panel is hidden first; the connect panel then switches to its progress
        // state, which also hides the waiting plate.
        Open_Multiplaer_Panel("hide_settings_panel");
        Open_Multiplaer_Panel("open_connect_panel_and_progres_wite");



        // Matchmaking starts last, after the panel already shows progress.
        MultiplayerController.Instance.StartMatchMaking();


    }

    public void Button_Click_OK()
    {

        // When an invitation flow set the flag, OK also leaves the room before resetting.
        if (Status_Scene.Inst.status_create_inv_native_rezult)
        {
            MultiplayerController.Instance.LeaveGame();
        }
        
        Status_Scene.Inst.status_create_inv_native_rezult = false;

        // Hides every element of the connect panel and marks matchmaking as no longer running.
        Button_Show_invi.SetActive(false);
        Button_Create_inv.SetActive(false);
        Button_Find_Friend.SetActive(false);
        Progress_Prog.SetActive(false);
        Text_Connec_failed.SetActive(false);
        Button_OK.SetActive(false);
        Panel_Connect.SetActive(false);

        Status_Scene.Inst.status_MatchMaking = true;



    }

    public void Button_Click_Close()
    {
        // Invitation flow: cancels accepting an invitation, leaves the room and clears the order
        // flag.
        if (Status_Scene.Inst.status_create_inv_native_rezult)
        {
            MultiplayerController.Instance.AcceptInvitation_Click_Cancel();
            MultiplayerController.Instance.LeaveGame();
            Status_Scene.Inst.status_order_invitation = false;
        }

        Status_Scene.Inst.status_create_inv_native_rezult = false;

        // While random matchmaking is still running, this clears status_Close_mMatch and leaves
        // the room.
        if (!Status_Scene.Inst.status_MatchMaking)
        {
            Status_Scene.Inst.status_Close_mMatch = false;

            MultiplayerController.Instance.LeaveGame();
        }
        
        My_GoogleAnalytics.Instance.Close_Multiplaer_Connection();

        // Reuses OK for the shared reset. The invitation flag is already false by then, so OK does
        // not leave the room a second time.
        Button_Click_OK();
    }

    #endregion

    #region Main_Menu_Panel

    public void Open_Multiplaer_Panel(string status)
    {
        // Every key first hides the wait panel, so a key that matches no case does only that.
        Pane_Wait.SetActive(false);

        switch (status)
        {
            case "open_connect_panel":    // Показывает панель подключения с кнопками выбора способа входа в мультиплеер
                Panel_background.sprite = sp_panel_3_button;
                Panel_Connect.SetActive(true);
                
                Button_Show_invi.SetActive(true);
                Button_Create_inv.SetActive(true);
                Button_Find_Friend.SetActive(true);
                break;

            case "open_connect_panel_and_progres_wite":     // В панели подключения появляется прогресс ожидания.
                Panel_background.sprite = sp_panel_waite_connect;
                Panel_Connect.SetActive(true);
                
                Button_Show_invi.SetActive(false);
                Button_Create_inv.SetActive(false);
                Button_Find_Friend.SetActive(false);
                Progress_Prog.SetActive(true);
                
                Canvas_Invitation_Controller.Instance.Show_plashka_waiting(false);
                break;

            case "open_connect_panel_hide_settings_panel_and_Text_Connec_failed":     // Срабатоет, если провален подбор оппонента или, если подключение к серверу неудачно
                Panel_background.sprite = sp_panel_faild_ok;

                Hide_Settings_panel();

                Panel_Connect.SetActive(true);
                Button_Show_invi.SetActive(false);
                Button_Create_inv.SetActive(false);
                Button_Find_Friend.SetActive(false);
                Progress_Prog.SetActive(false);
                Text_Connec_failed.SetActive(true);

                // The failure text depends on the flow: invitation flows get the short message,
                // and others get the connection hint.
                if (Status_Scene.Inst.status_create_inv_native_rezult)
                    Text_Connec_failed.GetComponent<Text>().text = "Failed :(";
                else
                    Text_Connec_failed.GetComponent<Text>().text = "Connection failed...\nCheck your internet connection :(";
                
                Button_OK.SetActive(true);
                break;

            
            case "open_panel_wait":     // открывает панель ожидания
                Pane_Wait.SetActive(true);
                break;

            case "hide_panel_wait":     // прячет панель ожидания
                Pane_Wait.SetActive(false);
                break;
            case "hide_settings_panel":     // Прячет основную панель выборов способов игры
                Hide_Settings_panel();
                break;
        }

    }



    #region bla_hide_open_panels
    public void Hide_Settings_panel()
    {
        Settings_panel.SetActive(false);
    }
    #endregion



    public void Exit_This_Game()
    {
        SELNONO_ScenesLoader.Instance.Load_Scene("MainMenu", true);
    }



    #endregion


    /// <summary>
    /// Both invitation buttons set status_create_inv_native_rezult, which later makes OK and Close
    /// leave the room and selects the short failure text.
    /// </summary>
    public void Button_Click_Create_invitation()
    {

        if (GlobalVariables.invitation)
        {
            Status_Scene.Inst.status_order_invitation = true;

            Status_Scene.Inst.status_create_inv_native_rezult = true;


            Open_Multiplaer_Panel("hide_settings_panel");
            Open_Multiplaer_Panel("open_connect_panel_and_progres_wite");


            MultiplayerController.Instance.StartMatchMaking_Create_invitation();
        }


    }


    /// <summary>
    /// Unlike creating an invitation, showing invitations leaves the settings and connect panels as
    /// they are.
    /// </summary>
    public void Button_Click_Show_invitation()
    {
        if (GlobalVariables.invitation)
        {
            Status_Scene.Inst.status_order_invitation = true;

            Status_Scene.Inst.status_create_inv_native_rezult = true;


            MultiplayerController.Instance.Show_invitation();
        }
    }

}
