/*
 * Controls the start and end of a single-player round. Start clears the exit flag and the
 * per-round statistics, and PlayerDead leads one second later to GameOver, which shows the score
 * panel and hides the in-game UI.
 */
using UnityEngine;

public class SingleGameController_1 : MonoBehaviour
{
    public bool isPlayerDead;
    public bool isGameOver;
    public GameObject Canvas;
    public GameObject Skills_Canvas;
    public GameObject PausePanel;
    public GameObject ScoreText;
    public Transform camera_trs;
    public GameObject player;

    public bool is_helmet_on_player;
    public bool use_helmet_with_gold_bonus;
    public bool use_helmet_with_aim;
    public int gold_bonus_count;

    public bool firs_enemy_was_killed;



    public static SingleGameController_1 instance { get; private set; }

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        GlobalVariables.is_exit_or_reload = false;
        Player_statistics.ResetStatistics();
        FloatingTextController.GetCanvas();
        
    }
    public void PlayerDead()
    {
        isPlayerDead = true;
        // Invoke counts scaled time, so a timeScale of 0 holds back the game-over call.
        Invoke("GameOver", 1);
    }
    private void GameOver()
    {
       
        isGameOver = true;
        ScoreController.instance.ShowGameOverCanvas();
        Canvas.SetActive(false);
        Skills_Canvas.SetActive(false);
        PausePanel.SetActive(false);
        ScoreText.SetActive(false);
        GameInventoryPanel.instance.Hide();
        // The inventory is saved on every game over, whether or not a reward or continue follows.
        GameInventoryPanel.instance.SaveInventory();
        if(!firs_enemy_was_killed)
        {
            GlobalVariables.deaths_from_first_enemy_count++;
        }
    }
}
