/*
 * Runs the in-match HUD: player names, life bars, scores, waiting bars, a cycle of tree backdrops,
 * the exit flow and a panel for an enemy leaving or an update being required.
 * Status_Scene.MainCamera_orientation decides which side, left or right, gets the local player's
 * name, so most methods mirror their work on it. Scores live in Status_Scene. The tree backdrop
 * advances after ten Set_Scores calls, or on the first call after 180 seconds. Escape pressed
 * twice and app pause both go through Button_Exit, which hands off to Game_Controller at most
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Assets.All_Scripts;

public class Game_UI_Button_Controller : MonoBehaviour
{
    [SerializeField] private Text text_info,
                                  Text_Player_Left,
                                  Text_Player_Right,
                                  Score_left,
                                  Score_Right,
                                  Text_connect_filed;

    [SerializeField] private GameObject Panel_left_enemy, Back;
    [SerializeField] private Sprite sp_panel_ok, sp_panel_update_later;
    [SerializeField] private GameObject Button_OK, Button_Later, Button_Update;
    [SerializeField] private Scrollbar Scrollbar_Live_Left, Scrollbar_Live_Right;
    [SerializeField] private GameObject LoadA_Wait_Left_obj, LoadA_Wait_Right_obj;
    [SerializeField] private Scrollbar LoadA_Wait_Left, LoadA_Wait_Right; 

    [SerializeField] private GameObject Trees1, Trees2, Trees3, Trees4, Trees5;

    /// <summary>
    /// Counts Set_Scores calls since the last backdrop change. Show_Treases resets it to zero.
    /// </summary>
    int sets_scores_count;
    /// <summary>
    /// Index 0–4 of the tree object currently shown; Show_Treases advances it cyclically.
    /// </summary>
    int count_show_treass;
    float time_show_treas;
    bool time_is_over;

    public static Game_UI_Button_Controller Instance { get; private set; }
    /// <summary>
    /// Only the first instance is kept as Instance; later ones leave it unchanged.
    /// </summary>
    private void Awake()
    {
        if(Instance==null) Instance = this;
    }
    /// <summary>
    /// Scores restart at zero each time the scene starts, and the backdrop timer starts now.
    /// </summary>
    void Start()
    {
        Status_Scene.Inst.what_is_this_scene = "MainGame2";
        Status_Scene.Inst.score_left = 0;
        Status_Scene.Inst.score_right = 0;
        time_show_treas = Time.time;
    }

    bool status_visible_Panel_left_enemy;
    void Update()
    {
        // Once 180 s have passed, the flag stays set until Set_Scores uses it.
        if(time_show_treas + 180.0f < Time.time){
            time_is_over = true;
        }
        // The first Escape only opens the exit panel; a second Escape exits. ResetExitBool closes
        // the panel and re-arms this.
        if(Input.GetKeyDown(KeyCode.Escape)){
            if(!exit_bool){
                exit_bool = true;
                exit_panel.SetActive(true);
            }else{
                Button_Exit();
            }
        }
    }

    public GameObject exit_panel;
    bool exit_bool;
    /// <summary>
    /// When the orientation is true, the local nickname goes on the left label and the enemy's on
    /// the right; otherwise they swap.
    /// </summary>
    public void Set_Nick_Names_Players()
    {
        if (Status_Scene.Inst.MainCamera_orientation)
        {
            Text_Player_Left.text = Get_12_Chars(MultiplayerController.Instance.my_nik_name);
            Text_Player_Right.text = Get_12_Chars(MultiplayerController.Instance.nik_name_enemy);
        }
        else
        {
            Text_Player_Right.text = Get_12_Chars(MultiplayerController.Instance.my_nik_name);
            Text_Player_Left.text = Get_12_Chars(MultiplayerController.Instance.nik_name_enemy);
        }
        
    }

    public void ResetExitBool(){
        exit_panel.SetActive(false);
        exit_bool=false;
    }

    /// <summary>
    /// The text is appended, not replaced, so messages build up in text_info.
    /// </summary>
    public void Set_text_in_display(string info){
        text_info.text += "сообщение которое отправляется всем  "+info;
    }

    /// <summary>
    /// true shows the enemy-left panel with only OK; false shows the update panel with Later and
    /// Update. Both share one flag that nothing in this class clears, so only the first call takes
    /// effect. Both set status_HP_enemy to false, which stops Game_PlayerSender's input.
    /// </summary>
    public void Open_Massage_Panel(bool who_on){
        if (who_on)
        {
            if (!status_visible_Panel_left_enemy)
            {
                status_visible_Panel_left_enemy = true;
                Status_Scene.Inst.stat_exit_mainGame = false;
                Text_connect_filed.text = "The enemy\n left the battle.";
                Panel_left_enemy.GetComponent<Image>().sprite = sp_panel_ok;
                Button_OK.SetActive(true);
                Button_Later.SetActive(false);
                Button_Update.SetActive(false);
                Back.SetActive(false);
                Panel_left_enemy.SetActive(true);
                Status_Scene.Inst.status_HP_enemy = false;
            }
        }else
        {
            if (!status_visible_Panel_left_enemy)
            {
                status_visible_Panel_left_enemy = true;
                Status_Scene.Inst.stat_exit_mainGame = false;
                Text_connect_filed.text = "You must \nupdate to play online!";
                Panel_left_enemy.GetComponent<Image>().sprite = sp_panel_update_later;
                Button_OK.SetActive(false);
                Button_Later.SetActive(true);
                Button_Update.SetActive(true);
                Back.SetActive(false);
                Panel_left_enemy.SetActive(true);
                Status_Scene.Inst.status_HP_enemy = false;
            }
        }
    }

    /// <summary>
    /// Restores both status flags before Game_Controller handles leaving the room.
    /// </summary>
    public void Button_Click_OK()
    {
        Status_Scene.Inst.status_HP_enemy = true;
        Status_Scene.Inst.stat_exit_mainGame = true;
        Game_Controller.Instance.LeftRoomConfirmed();
    }

    public void Update_this_game()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.selnono.TheArchers2");
    }

    #region NixNames
    /// <summary>
    /// The default name "Player 1" and empty names are ignored. A null name passes the check, and
    /// Get_12_Chars turns it into an empty label.
    /// </summary>
    public void Set_NikName_Enemy(string nik_en)
    {
        if (nik_en != "Player 1" && nik_en != string.Empty)
        {
            if (Status_Scene.Inst.MainCamera_orientation)
            {
                Text_Player_Right.text = Get_12_Chars(nik_en);
            }
            else
            {
                Text_Player_Left.text = Get_12_Chars(nik_en);
            }
        }
    }
    #endregion


    #region Scroll barLive
    /// <summary>
    /// who = true hits the right bar when the orientation is true and the left bar otherwise; who =
    /// false hits the opposite bar. The remaining size picks the animation. For example, a bar at
    /// 0.3 hit for 0.5 gives -0.2, so it drains to empty; a bar at 1.0 drops by 0.5.
    /// </summary>
    public void Change_Live_Scrol(bool who, float how = 0.5f)
    {
        if (who)
        {
            if (Status_Scene.Inst.MainCamera_orientation)
            {
                float current_size = Scrollbar_Live_Right.size;
                current_size -= how;
                if (current_size > 0.0f)
                {
                    StartCoroutine(Run_Live_Progreska(false, false, how));
                }
                else
                {
                    StartCoroutine(Run_Live_Progreska(true, false, how));
                }   
            }
            else
            {
                float current_size = Scrollbar_Live_Left.size;
                current_size -= how;
                if (current_size > 0.0f)
                {
                    StartCoroutine(Run_Live_Progreska(false, true, how));
                }
                else
                {
                    StartCoroutine(Run_Live_Progreska(true, true, how));
                }
            }
        }
        else
        {
            if (Status_Scene.Inst.MainCamera_orientation)
            {
                float current_size = Scrollbar_Live_Left.size;
                current_size -= how;
                if (current_size > 0.0f)
                {
                    StartCoroutine(Run_Live_Progreska(false, true, how));
                }
                else
                {
                    StartCoroutine(Run_Live_Progreska(true, true, how));
                }
            }
            else
            {
                float current_size = Scrollbar_Live_Right.size;
                current_size -= how;
                if (current_size > 0.0f)
                {
                    StartCoroutine(Run_Live_Progreska(false, false, how));
                }
                else
                {
                    StartCoroutine(Run_Live_Progreska(true, false, how));
                }
            }

        }
    }

    /// <summary>
    /// ver picks the bar: true is left, false is right. If ver_head is false, count is removed in
    /// 20 equal steps, each after waiting one step in seconds: count 0.5 gives steps of 0.025
    /// spaced 0.025 s apart, about 0.5 s in all. If ver_head is true, the step is one twentieth of
    /// the bar's size at start.
    /// </summary>
    IEnumerator Run_Live_Progreska(bool ver_head, bool ver, float count)
    {
        if (!ver_head)
        {
            float count1 = count / 20.0f;
            for(int i=0; i < 20; i++)
            {
                yield return new WaitForSeconds(count1);
                if(ver){
                    Scrollbar_Live_Left.size -= count1;
                }else{
                    Scrollbar_Live_Right.size -= count1;
                }
            }
        }
        else
        {
            float count1 = 0;
            float current_size;
            if (ver)
            {
                count1 = Scrollbar_Live_Left.size / 20.0f;
                for (int i = 0; i < 20; i++)
                {
                    yield return new WaitForSeconds(count1);
                    current_size = Scrollbar_Live_Left.size -= count1;
                    if (current_size >= 0.0f)
                    {
                        Scrollbar_Live_Left.size -= count1;
                    }
                }
            }
            else
            {
                count1 = Scrollbar_Live_Right.size / 20.0f;
                for (int i = 0; i < 20; i++)
                {
                    yield return new WaitForSeconds(count1);
                    current_size = Scrollbar_Live_Right.size -= count1;
                    if (current_size >= 0.0f)
                    {
                        Scrollbar_Live_Right.size -= count1;
                    }
                }
            }

        }

    }
    #endregion


    /// <summary>
    /// who = true scores for the left side. Both life bars refill 3 s later, leaving the drain
    /// animation time to finish first.
    /// </summary>
    public void Set_Scores(bool who){

        DOVirtual.DelayedCall(3.0f, () =>{
            Scrollbar_Live_Right.size = 1;
            Scrollbar_Live_Left.size = 1;
        });
        if(who){
            Status_Scene.Inst.score_left++;
            Score_left.text = "" + Status_Scene.Inst.score_left;
        }else{
            Status_Scene.Inst.score_right++;
            Score_Right.text = "" + Status_Scene.Inst.score_right;
        }
        sets_scores_count++;
        // Ten scores since the last change advance the trees; otherwise an expired 180 s timer
        // does.
        if(sets_scores_count >= 10){
            Show_Treases();
        }else{
            if(time_is_over){
                time_is_over = false;
                Show_Treases();
            }
        }

    }

    /// <summary>
    /// Cycles Trees1 → 2 → 3 → 4 → 5 → 1, then resets the timer, the flag and the counter, so both
    /// triggers start over.
    /// </summary>
    private void Show_Treases(){
        time_show_treas = Time.time;
        time_is_over = false;
        sets_scores_count=0;
        switch(count_show_treass){
            case 0:
                Trees1.SetActive(false);
                Trees2.SetActive(true);
                count_show_treass=1;
                break;
            case 1:
                Trees2.SetActive(false);
                Trees3.SetActive(true);
                count_show_treass=2;
                break;
            case 2:
                Trees3.SetActive(false);
                Trees4.SetActive(true);
            count_show_treass=3;
                break;
            case 3:
                Trees4.SetActive(false);
                Trees5.SetActive(true);
            count_show_treass=4;
                break;
            case 4:
                Trees5.SetActive(false);
                Trees1.SetActive(true);
            count_show_treass=0;
                break;
        }
    }
    /// <summary>
    /// A one-shot guard, so repeated clicks, Escape presses or pauses reach Game_Controller only
    /// once.
    /// </summary>
    bool status_clic_in_exit_buttom = true;
    public void Button_Exit()
    {
        if(status_clic_in_exit_buttom){
            Status_Scene.Inst.status_HP_enemy = true;
            status_clic_in_exit_buttom = false;
            Game_Controller.Instance.Exit_room_Button_Click();
        }

    }

    /// <summary>
    /// ver 1 grows both wait bars by 0.05 per call, so 20 calls fill them from 0 to 1, and stat is
    /// ignored. ver 2 shows or hides one bar, chosen by orientation, and resets its size to 0.
    /// Other values of ver do nothing.
    /// </summary>
    public void Change_Wait_Progreska(int ver, bool stat){
        switch (ver)
        {
            case 1:
                LoadA_Wait_Left.size += 0.05f;
                LoadA_Wait_Right.size += 0.05f;
                break;

            case 2:
                if (Status_Scene.Inst.MainCamera_orientation)
                {
                    if (stat)
                    {
                        LoadA_Wait_Left_obj.SetActive(true);
                        LoadA_Wait_Left.size = 0;
                    }
                    else
                    {
                        LoadA_Wait_Left.size = 0;
                        LoadA_Wait_Left_obj.SetActive(false);
                    }
                }
                else
                {
                    if (stat)
                    {
                        LoadA_Wait_Right_obj.SetActive(true);
                        LoadA_Wait_Right.size = 0;
                    }
                    else
                    {
                        LoadA_Wait_Right.size = 0;
                        LoadA_Wait_Right_obj.SetActive(false);
                    }
                }
                break;
        }
        
    }


    /// <summary>
    /// Null or empty input gives an empty string. Names of up to 12 characters pass unchanged;
    /// longer ones keep 9 characters and add "...", which is 12 in all. For example,
    /// "ArcherMaster2000" becomes "ArcherMas...".
    /// </summary>
    string Get_12_Chars(string str){
        string outt = string.Empty;
        if(str != null && str != string.Empty){
            if(str.Length <= 12){
                outt = str;
            }else if(str.Length > 12){
                outt = str.Substring(0,9);
                outt += "...";
            }
        }
        return outt;
    }

    /// <summary>
    /// Unity calls this with true when the app is paused or sent to the background, so leaving the
    /// app quits the match through the guarded Button_Exit.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Debug.Log("   --- ИГРА БЫЛА СВЕРНУТА ИЛИ ПЕРЕКРЫТА ---");
            Button_Exit();
        }
    }
}
