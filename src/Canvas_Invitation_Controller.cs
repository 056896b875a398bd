/*
 * Shows and hides two slide-in invitation panels from one singleton that persists across scene
 * loads: panel_1 for a single challenger and panel_2 for several pending invitations. The two
 * panels share status_run_panels. A show request only takes effect while it is true, and showing
 * sets it to false, so only one panel can be up at a time. Each button handler fires once per
 * showing, hides the panel, restores Time.timeScale and then hands off to MultiplayerController
 * after a delay. While a panel or the wait overlay is up, Panel_Blocker is active, and in the
 * level1 scene the game is paused through PauseGame.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Canvas_Invitation_Controller : MonoBehaviour {

    [SerializeField] private Text someone_text;
    [SerializeField] private Image someone_photo;
    [SerializeField] private GameObject Wait_plashka;
    [SerializeField] private GameObject Panel_Blocker;
    public Texture2D get_spt;
    public Sprite def_someone_photo;
    bool status_click_button_close = true;
    bool status_click_button_play = true;
    /// <summary>
    /// True when neither invitation panel is currently shown.
    /// </summary>
    public bool _status_run_panels => status_run_panels;
    public static Canvas_Invitation_Controller Instance { get; private set; }


    //===================     МОРЕ перменнх...........

    [SerializeField] private Text more_someone_text;
    [SerializeField] private GameObject Panel_More_inv;
    bool status_click_button_show_inv_more = true;
    bool status_click_button_close_inv_more = true;

    private string def_someone_text = " challenges you!";

    private string plus_someone_text = " challenges you!";

    /// <summary>
    /// The first instance becomes Instance and survives scene loads. Any later copy destroys its
    /// whole GameObject, so only one controller exists.
    /// </summary>
    private void Awake() {
        if (!Instance) {
            Instance = this;
            DontDestroyOnLoad (this);
        } else {
            Destroy (this.gameObject);
        }
    }
    void Start () {
        someone_photo.sprite = def_someone_photo;

        // The silent sign-in is deferred 2 seconds after startup.
        DOVirtual.DelayedCall(2, () => { MultiplayerController.Instance.TrySilentSignIn(); });
    }
    public  RectTransform panel_1;

    /// <summary>
    /// start_pos is the rest position both panels slide back to when hidden, while Vector2.zero is
    /// their shown position.
    /// </summary>
    public Vector2 start_pos;
    public Vector2 end_pos;

    public RectTransform panel_2;
    public void test()
    {
        Show_Canvas_invitation(true, "11111");
    }
    bool status_run_panels = true;
    /// <summary>
    /// Holds the pending delayed reset of panel_1, so that a new invitation can cancel it.
    /// </summary>
    Tween reset_panel_1;
    /// <summary>
    /// Shows the panel only when stat is true and no panel is up. Every other call hides it, so a
    /// second show request while a panel is visible hides the current one.
    /// </summary>
    public void Show_Canvas_invitation(bool stat, string nic_name)
    {
        if(stat && status_run_panels)
        {
            status_run_panels = false;
            Panel_Blocker.SetActive(!status_run_panels);
            isSingl_Plaer_Scene(true);
            // A reset still pending from the last hiding would overwrite this invitation.
            reset_panel_1?.Kill();
            // Only the exact empty string selects the default text. A null name goes through
            // Get_12_Chars, which returns empty, giving " challenges you!". A 17-character name
            // becomes its first 9 characters plus "... challenges you!".
            if (nic_name != string.Empty)
            {
                someone_text.text = Get_12_Chars(nic_name) + string.Empty + plus_someone_text;
            }else
            {
                someone_text.text = def_someone_text;
            }
            panel_1.DOLocalMove(Vector2.zero, 0.2f).SetEase(Ease.OutBounce);
            Debug.Log("<<<<<<<<<<<<<< ПриШОЛ запрос в сам ИНВИТ >>>>>>>>>>>>>>>");
            status_click_button_close = true;
            status_click_button_play = true;
            // The sound starts after the 0.2 s slide-in and needs an AudioSource on this
            // GameObject.
            DOVirtual.DelayedCall(.2f, () => {GetComponent<AudioSource>().Play();});
        }else
        {
            status_run_panels = true;
            Panel_Blocker.SetActive(!status_run_panels);
            isSingl_Plaer_Scene(false);
            Time.timeScale = 1;
            Show_plashka_waiting(false);

            panel_1.DOLocalMove(start_pos, 0.2f).SetEase(Ease.OutBounce);
            // The photo and text reset 1.5 s after hiding, well after the 0.2 s slide-out, so the
            // change isn't visible.
            reset_panel_1 = DOVirtual.DelayedCall(1.5f, () => 
            {
                someone_photo.sprite = def_someone_photo;
                someone_text.text = def_someone_text;
                });
        }
    }

    /// <summary>
    /// The flag ignores repeated taps until the next show. The method marks the invitation in
    /// Status_Scene, loads Main and accepts the invitation 1 s later.
    /// </summary>
    public void Click_Button_Play(){
        if(status_click_button_play){
    		status_click_button_play = false;
            My_GoogleAnalytics.Instance.Click_Play_Invitation();
            isSingl_Plaer_Scene(false);
            Time.timeScale = 1;
            Assets.All_Scripts.Status_Scene.Inst.status_order_invitation = true;
            Assets.All_Scripts.Status_Scene.Inst.status_create_inv_native_rezult = true;
            // The hide branch ignores the name argument.
            Show_Canvas_invitation(false, def_someone_text);
            SELNONO_ScenesLoader.Instance.Load_Scene("Main", false);
            // The wait overlay must come after hiding, because hiding calls
            // Show_plashka_waiting(false), which would otherwise turn the overlay and blocker
            // straight off.
            Show_plashka_waiting(true);
            DOVirtual.DelayedCall(1, () => { MultiplayerController.Instance.AcceptInvitation_Click_Play(); });
        }
    }

    /// <summary>
    /// With stat false the panel closes without telling MultiplayerController to cancel.
    /// </summary>
    public void Click_Button_Close(bool stat = true){
    	if(status_click_button_close){
    		status_click_button_close = false;
            Show_plashka_waiting(false);
            isSingl_Plaer_Scene(false);
            Time.timeScale = 1;
            Show_Canvas_invitation(false, def_someone_text);

            if (stat){DOVirtual.DelayedCall(1, () => { MultiplayerController.Instance.AcceptInvitation_Click_Cancel(); });}
    	}
    }
    /// <summary>
    /// Builds a sprite covering the whole texture with a bottom-left pivot and 0.01 pixels per
    /// unit. The texture must be non-null, since its width is read directly. The avatar stays until
    /// the delayed reset after hiding.
    /// </summary>
    public void Change_Avatar(Texture2D get_sprites2d){

        Sprite spriteToUse = null;

        Texture2D thu = get_sprites2d;
        Rect rec = new Rect(0, 0, thu.width, thu.height);
        Sprite.Create(thu, rec, new Vector2(0.0f, 0.0f), 2.0f);
        spriteToUse = Sprite.Create(thu, rec, new Vector2(0.0f, 0.0f), 0.01f);
        if (spriteToUse != null) {
            someone_photo.sprite = spriteToUse;
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>> ПРИШЛО АВАТАР ПОЗЖЕ И ПРИСОИЛИ  не ноль3333<<<<<<<<<<<<<<<<<<<<<<<<<<" + spriteToUse.ToString());
        } else {
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>> ПРИШЛО АВАТАР ПОЗЖЕ И ПРИСОИЛИ  NULL   <<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
        }

    }

    /// <summary>
    /// The overlay shares Panel_Blocker with the panels, so turning it off also deactivates the
    /// blocker and resets timeScale to 1.
    /// </summary>
    public void Show_plashka_waiting(bool status){
        if(status){
            Wait_plashka.SetActive(true);
            Panel_Blocker.SetActive(true);
            isSingl_Plaer_Scene(true);
        }else{
            Wait_plashka.SetActive(false);
            Panel_Blocker.SetActive(false);
            isSingl_Plaer_Scene(false);
            Time.timeScale = 1;
        }
    }


    /////======================   МОЁРЕ..........


    public void Show_More_invitation(bool stat, int count){

        // This uses the same status_run_panels guard as the single-invitation panel, so the two
        // panels exclude each other.
        if (stat && status_run_panels) {
            status_run_panels = false;
            Panel_Blocker.SetActive(!status_run_panels);
            isSingl_Plaer_Scene(true);
        // For example, a count of 3 gives "You have 3 invitations!", while 0 falls back to the
        // generic message.
        if (count != 0) {
            more_someone_text.text = "You have " + count + " invitations!";
        } else {
            more_someone_text.text = "You have a lot of invitations!";
        }
        panel_2.DOLocalMove(Vector2.zero, 0.2f).SetEase(Ease.OutBounce);
        status_click_button_close_inv_more = true;
        status_click_button_show_inv_more = true;
        DOVirtual.DelayedCall(.2f, () => { GetComponent<AudioSource>().Play(); });

        } else {
            status_run_panels = true;
            Panel_Blocker.SetActive(!status_run_panels);
            isSingl_Plaer_Scene(true);
            panel_2.DOLocalMove(start_pos, 0.2f).SetEase(Ease.OutBounce);
        }

    }

    /// <summary>
    /// The scene load waits 0.2 s so the slide-out can run first, and the invitation list is
    /// requested from MultiplayerController 1 s after the tap.
    /// </summary>
    public void Click_Button_Show(){
        if (status_click_button_show_inv_more) {
            status_click_button_show_inv_more = false;
            Assets.All_Scripts.Status_Scene.Inst.status_order_invitation = true;
            Assets.All_Scripts.Status_Scene.Inst.status_create_inv_native_rezult = true;

            Show_More_invitation(false, 0);

            isSingl_Plaer_Scene(false);
            Time.timeScale = 1;
            Show_plashka_waiting(true);
            DOVirtual.DelayedCall(0.2f, () => { SELNONO_ScenesLoader.Instance.Load_Scene("Main", false); });

            DOVirtual.DelayedCall(1, () => { MultiplayerController.Instance.Show_invitation(); });
        }
    }

    /// <summary>
    /// This is the counterpart of Click_Button_Close for panel_2. When stat is true, it sends the
    /// same cancel call 1 s later.
    /// </summary>
    public void Click_Button_Close_Show_Inv(bool stat = true) {
        if (status_click_button_close_inv_more) {
            status_click_button_close_inv_more = false;
            Show_plashka_waiting(false);
            Show_More_invitation(false, 0);
      
            isSingl_Plaer_Scene(false);
            Time.timeScale = 1;

            if (stat) { DOVirtual.DelayedCall(1, () => { MultiplayerController.Instance.AcceptInvitation_Click_Cancel(); }); }
        }
    }
    /// <summary>
    /// Names of up to 12 characters are kept whole. Longer names are cut to 9 characters plus
    /// "...", which is 12 in total. Null or empty input returns an empty string.
    /// </summary>
    private string Get_12_Chars(string str){
        string end_str = string.Empty;
        if(str != null && str != string.Empty){
            
            if(str.Length <= 12){
                end_str = str;
            }else  if(str.Length > 12){
                end_str = str.Substring(0, 9);
                end_str = end_str + "...";
            }
        }
        return end_str;
    }

    /// <summary>
    /// This only acts when the loaded scene is named level1, and elsewhere the game is never
    /// paused. It uses the legacy Application.loadedLevelName.
    /// </summary>
    void isSingl_Plaer_Scene(bool version){
        if(Application.loadedLevelName == "level1"){
            if(version){
                PauseGame.instance.Pause_if_invitation(true);
            }else{
                PauseGame.instance.Pause_if_invitation(false);
            }
        }
    }
}
