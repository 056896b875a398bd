/*
 * Runs the in-game pause menu and its buttons. Pause flips between a paused state, which shows the
 * pause panel and shading, hides the score and pause button and sets Time.timeScale to 0, and a
 * running state that undoes all of that. Escape and loss of application focus drive the same
 * toggle. The reload and exit handlers share GlobalVariables.is_exit_or_reload, so only the first
 * of them acts until a new round clears the flag. The sound, music and background buttons flip
 * global settings and refresh their icons and label.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class PauseGame : MonoBehaviour
{
    public GameObject pause_panel;
    public GameObject Shading;
    public GameObject score_text;
    public GameObject pause_button;

    bool is_exit_or_reload;

    /// <summary>
    /// Decides which half of the toggle Pause runs next; every show and hide path below keeps it in
    /// step with the panel.
    /// </summary>
    public bool isPaused;
    public static PauseGame instance { get; private set; }

    [Header("Sound")]
    public Image sound_img;
    public Sprite sound_on;
    public Sprite sound_off;

    [Header("Music")]
    public Image music_img;
    public Sprite music_on;
    public Sprite music_off;

    public Text background_text;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        
        SetBackgroundText();
        SwitchSetting();
    }
    public void Pause()
    {

        if (!isPaused)
        {
            isPaused = true;
            pause_panel.SetActive(true);
            Shading.SetActive(true);
            score_text.SetActive(false);
            pause_button.SetActive(false);
            Time.timeScale = 0;
        }
        else
        {
            isPaused = false;
            pause_panel.SetActive(false);
            Shading.SetActive(false);
            score_text.SetActive(true);
            pause_button.SetActive(true);
            Time.timeScale = 1;
        }

        
    }


    public void Pause_if_invitation(bool version)
    {
        if (version)
        {
            isPaused = true;
            pause_panel.SetActive(true);
            Shading.SetActive(true);
            score_text.SetActive(false);
            pause_button.SetActive(false);
            Time.timeScale = 1;
            // Keeps time running for one more second so the panel can appear, then freezes unless
            // the game was resumed meanwhile. The true flag makes the delay count unscaled time.
            DOVirtual.DelayedCall(1, ()=> { if (isPaused) Time.timeScale = 0; }, true);
        }
        else
        {
            isPaused = false;
            pause_panel.SetActive(false);
            Shading.SetActive(false);
            score_text.SetActive(true);
            pause_button.SetActive(true);
            Time.timeScale = 1; Debug.Log("<<<<<<< ------ Сработал 4444 --- >>>>>>> ");
        }
    }

    public void ReloadTwoPlayer()
    {
        // Only the first reload or exit after the flag is cleared gets through; a second press in
        // the same scene returns here.
        if (GlobalVariables.is_exit_or_reload)
            return;

        Debug.Log("ReloadTwoPlayer");
        GlobalVariables.is_exit_or_reload = true;
        Assets.All_Scripts.Status_Scene.Inst.count_load_level1_scene++;
        // Resets Time.timeScale to 1, undoing the 0 that Pause sets.
        Time.timeScale = 1;
    }
    public void ExitTwoPlayer()
    {

        if (GlobalVariables.is_exit_or_reload)
            return;

        Debug.Log("ExitTwoPlayer");
        GlobalVariables.is_exit_or_reload = true;
        Time.timeScale = 1;

    }
    public void Reload()
    {
       
        if (GlobalVariables.is_exit_or_reload)
            return;

        Debug.Log("Reload");
        GlobalVariables.is_exit_or_reload = true;
        GameInventoryPanel.instance.player_weapons.SaveWeapons();
        // Reload raises the same Status_Scene counter as ReloadTwoPlayer, but it saves weapons
        // first and leaves Time.timeScale as it is.
        Assets.All_Scripts.Status_Scene.Inst.count_load_level1_scene++;
    }
    public void Exit()
    {
        if (GlobalVariables.is_exit_or_reload)
            return;

        Debug.Log("Exit");
        GlobalVariables.is_exit_or_reload = true;
        GameInventoryPanel.instance.player_weapons.SaveWeapons();
    }
    public void Exit2()
    {
        if (GlobalVariables.is_exit_or_reload)
            return;

        Debug.Log("Exit2");
        GlobalVariables.is_exit_or_reload = true;
        GameInventoryPanel.instance.player_weapons.SaveWeapons();
        SELNONO_ScenesLoader.Instance.Load_Scene("level0", true);
    }
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Both branches call the same toggle, so Escape pauses a running game and resumes a
            // paused one.
            if(! isPaused)
            {
                Pause();
            }
            else
            {
                Pause();
            }
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
        // Losing focus only ever pauses. Regaining focus, or losing it while already paused,
        // leaves the state alone, so the player resumes by hand.
        if (!hasFocus && !isPaused)
        {
            Pause();
            
        }
    }

    void SwitchSetting()
    {
        if (GlobalVariables.sound)
            sound_img.sprite = sound_on;
        else
            sound_img.sprite = sound_off;

        if (GlobalVariables.music)
        {
            music_img.sprite = music_on;
            // Music starts only if the source is silent and GlobalVariables.is_music_paused is not
            // set, so turning the setting on does not restart a track that is already playing.
            if (! BackgroundMusic.Instance.GetComponent<AudioSource>().isPlaying && ! GlobalVariables.is_music_paused)
            {
                BackgroundMusic.Instance.PlayMusic();
            }
        }
        else
        {
            music_img.sprite = music_off;
            BackgroundMusic.Instance.StopMusic();
        }

        
    }

    public void Sound()
    {
        GlobalVariables.sound = GlobalVariables.sound ? false : true;
        SwitchSetting();
    }
    public void Music()
    {
        GlobalVariables.music = GlobalVariables.music ? false : true;
        SwitchSetting();
    }

    public void ChangeBackGround()
    {
        Background.instance.ChangeBackground();
        // The label is redrawn after Background changes, so it reads background_id as it stands at
        // that point.
        SetBackgroundText();
    }

   void SetBackgroundText()
    {
        // Id 0 reads as off; any other id is printed under the prefix, e.g. id 3 shows "bg" above
        // "3".
        if (GlobalVariables.background_id == 0)
        {
            background_text.text = "bg\noff";
        }
        else
        {
            background_text.text = "bg\n" + GlobalVariables.background_id;
        }
        
    }

   
}
