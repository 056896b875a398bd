/*
 * Keeps the round's score and the best score, and builds the game-over panel. The score is held
 * split across qar and qar_k, and their sum is what is shown and saved; the best score is the same
 * kind of pair kept in PlayerPrefs. ShowGameOverCanvas updates the best score, pushes the round's
 * statistics, and brings in the reward, share and continue buttons with tweens or delayed calls.
 * GiveReward pays out the offer that ShowRewartedButton recorded in coins_less_20.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScoreController : MonoBehaviour
{
    public GameObject GameOverCanvas;

    public static ScoreController instance { get; private set; }

    public Text score_text_in_game;
    public Text score_text_in_game_over_panel;
    public Text best_score_text;

    public Text headshots_count_text;
    public Text shot_down_apples_count_text;
    public Text released_arrows_count_text;
    public Text money_count_text;
    public Text accuracy_text;

    /// <summary>
    /// One half of the score, set to a random negative number in Start; qar_k is its negative, so
    /// the displayed sum starts at 0.
    /// </summary>
    int qar;
    public int qar_k;
    public int b_qar;
    public int b_qar_k;
    float startTime;

    public Leaderboard leader_board;

    [Header("Share")]
    public GameObject share_button;
    public RectTransform share_right;
    public RectTransform new_high_score;


    [Header("Continue Button")]
    public RectTransform continue_button;
    public Text continue_money_count_text;
    public int continue_money_count;
    bool is_continue_button_was_used;

    [Header("Money")]
    public RectTransform money;
    public RectTransform rewarted_button;
    public RectTransform Rewarted_button_20_coins;
    bool coins_less_20;

    [Header("Total Money Count")]
    public RectTransform total_money_count;
    public Text total_money_count_text;



    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        GameOverCanvas.SetActive(false);

        // Random.Range on ints excludes the top, so qar falls from -100 to -11. E.g. qar -37 and
        // qar_k 37; AddPoint(5) then makes qar -32 and shows 5.
        qar = Random.Range(-100, -10);
        qar_k = -qar;

        // On the first run that uses the split keys, an older single best_score value is moved
        // into b_qar with b_qar_k 0 and deleted; otherwise both keys start at 0.
        if (!PlayerPrefs.HasKey("b_qar"))
        {
            if(PlayerPrefs.HasKey("best_score"))
            {
                b_qar = PlayerPrefs.GetInt("best_score");
                PlayerPrefs.SetInt("b_qar", b_qar);
                PlayerPrefs.SetInt("b_qar_k", 0);
                PlayerPrefs.DeleteKey("best_score");
                // Called before b_qar_k is read from PlayerPrefs below, so it passes the field's
                // current value.
                leader_board.IncludeScoreInLeaderboard(b_qar, b_qar_k);
            }
            else
            {
                PlayerPrefs.SetInt("b_qar", 0);
                PlayerPrefs.SetInt("b_qar_k", 0);
            }
            
        }
        b_qar = PlayerPrefs.GetInt("b_qar");
        b_qar_k = PlayerPrefs.GetInt("b_qar_k");

        best_score_text.text = "best: " + (b_qar + b_qar_k);
    }

    public void AddPoint(int count)
    {
        qar += count;
        UpdateScoreCount();
    }

    public void AddPoint()
    {
        qar++;
        UpdateScoreCount();
    }

    void UpdateScoreCount()
    {
        score_text_in_game.text = string.Empty + (qar + qar_k);
    }

    public void HideGameOverCanvas()
    {
        GameOverCanvas.SetActive(false);
        HideShareButton();
        HideContinueButton();

    }

    public void ShowGameOverCanvas()
    {
        GameOverCanvas.SetActive(true);
        score_text_in_game_over_panel.text = "Score: " + (qar + qar_k);

        My_GoogleAnalytics.Instance.Send_Score(qar + qar_k);
        
        UptadeBestScore();
        ShowMiniStatistic();

        ShowRewartedButton();
        // The continue offer appears at most once per scene, only for scores over 10, and one
        // second after the panel.
        if (qar + qar_k > 10 && !is_continue_button_was_used)
        {
            is_continue_button_was_used = true;
            Invoke("ShowContinueButton", 1);
        }
    }

    
    void UptadeBestScore()
    {
        // The continue price is 1.5 times the coins held, truncated: 7 coins give 10.
        continue_money_count = (int)((GameInventoryPanel.instance.money_count + GameInventoryPanel.instance.money_count_offset) * 1.5f);

        if (qar + qar_k > b_qar + b_qar_k)
        {
            // The new best copies both halves, so the saved pair sums to this round's score.
            b_qar = qar;
            b_qar_k = qar_k;

            PlayerPrefs.SetInt("b_qar", b_qar);
            PlayerPrefs.SetInt("b_qar_k", b_qar_k);
            best_score_text.text = "Best: " + (b_qar + b_qar_k);
            leader_board.IncludeScoreInLeaderboard(b_qar, b_qar_k);
            share_button.SetActive(false);
            // The share button is hidden and brought back a second later with its bounce tween.
            Invoke("ShowShareButton", 1);
        }
    }

    void ShowMiniStatistic()
    {
        headshots_count_text.text = "x " + Player_statistics.headshots_count;
        shot_down_apples_count_text.text = "x " + Player_statistics.apples_count;
        released_arrows_count_text.text = "x " + Player_statistics.arrows_count;
        money_count_text.text = string.Empty + (GameInventoryPanel.instance.money_count + GameInventoryPanel.instance.money_count_offset);
        accuracy_text.text = " " + Player_statistics.GetAccuracy() + "%";

        // Runs after UptadeBestScore, so the totals receive a best score that already includes
        // this round.
        Player_statistics.SetTotalValues(GameInventoryPanel.instance.money_count+ GameInventoryPanel.instance.money_count_offset, (b_qar + b_qar_k));
    }

    void HideShareButton()
    {
        // Parks the share panel 200 units to the right and the badge at zero scale, the starting
        // points for ShowShareButton's tweens.
        share_right.anchoredPosition = new Vector2(200, 0);
        new_high_score.localScale = Vector3.zero;
    }

    void ShowShareButton()
    {
        share_button.SetActive(true);
        share_right.DOAnchorPos(Vector2.zero, 0.5F).SetEase(Ease.OutBounce);
        new_high_score.DOScale(1, 0.5F).SetEase(Ease.OutBounce);
    }

    void ShowContinueButton()
    {
        continue_money_count_text.text = string.Empty + continue_money_count;
        continue_button.DOAnchorPos(Vector2.zero, 0.5F).SetEase(Ease.OutBounce);
    }

    void HideContinueButton()
    {
        // Also sets both reward buttons to zero scale, so ShowRewartedButton's tweens grow them
        // from nothing.
        continue_button.anchoredPosition = new Vector2(-200, 0);
        Rewarted_button_20_coins.localScale = Vector2.zero;
        rewarted_button.localScale = Vector2.zero;
    }

    void ShowRewartedButton()
    {
        // Nothing is offered unless a reward video is loaded. At 20 coins or more the doubling
        // button is used; below that, the 20-coin one.
        if (Start_Admob.Instance.RewardVideoIsLoaded() && (GameInventoryPanel.instance.money_count+ GameInventoryPanel.instance.money_count_offset) >=0)
        {

            if ((GameInventoryPanel.instance.money_count + GameInventoryPanel.instance.money_count_offset) >= 20)
            {
                My_GoogleAnalytics.Instance.We_Showed_Button_Reward(true);
                // The reward button grows only after the money panel has slid into place.
                money.DOAnchorPos(new Vector2(-12F, -43.2F), 0.5F).SetEase(Ease.OutBounce).OnComplete(OpenRewardedButoonAfterSeconds);
                coins_less_20 = false;
            }
            else
            {
                My_GoogleAnalytics.Instance.We_Showed_Button_Reward(false);
                money.DOAnchorPos(new Vector2(-12F, -43.2F), 0.5F).SetEase(Ease.OutBounce).OnComplete(OpenRewardedButoonAfterSeconds_20);
                coins_less_20 = true;
            }
        }
    }


    public void ShowRewardVideo()
    {
       
        Start_Admob.Instance.ShowRewardVideo();
    }

    /// <summary>
    /// The reward of a watched video: the 20-coin offer gives 20 coins, the regular one doubles
    /// the coins held.
    /// </summary>
    public void GiveReward()
    {
        // E.g. money_count 25 and offset 5: the regular reward adds 30, leaving 55 stored and 60
        // shown.
        GameInventoryPanel.instance.money_count += coins_less_20 ? 20 : GameInventoryPanel.instance.money_count + GameInventoryPanel.instance.money_count_offset;
        GameInventoryPanel.instance.SaveInventory();
        if (coins_less_20)
            UpdateMoneyCountText_20();
        else
            UpdateMoneyCountText();
    }

    void OpenRewardedButoonAfterSeconds()
    {
        rewarted_button.DOScale(1, 0.5F).SetEase(Ease.OutBounce);
    }
    void OpenRewardedButoonAfterSeconds_20()
    {
        Rewarted_button_20_coins.DOScale(1, 0.5F).SetEase(Ease.OutBounce);
    }
    void UpdateMoneyCountText()
    {
        money.DOScale(1.2F, 0.5F).SetEase(Ease.OutBounce);
        money_count_text.text = string.Empty + (GameInventoryPanel.instance.money_count + GameInventoryPanel.instance.money_count_offset);
    }
    void UpdateMoneyCountText_20()
    {
        money.DOScale(1.2F, 0.5F).SetEase(Ease.OutBounce);
        money_count_text.text = string.Empty + (GameInventoryPanel.instance.money_count + GameInventoryPanel.instance.money_count_offset);
    }
}
