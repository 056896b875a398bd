using UnityEngine;

/// <summary>
/// One of the two local players: a press on its own half of the screen (player 1 the left, player
/// 2 the right), a drag and a release aim and fire its bow; holding charges the power arrow.
/// </summary>
public class PlayerWeaponController_TwoPlayers : MonoBehaviour
{
    public int player_number;
    public PlayerAimingBow_TwoPlayer aiming_bow;
    public EnergyShield energy_shield;
    public AudioClip[] lunching_arrow_sound;

    bool is_holding;
    Vector2 pos1;

    void Start()
    {
        aiming_bow.Init();
    }

    void Update()
    {
        if (aiming_bow.is_Dead)
            return;
        Vector2 finger = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (Input.GetMouseButtonDown(0) && (Input.mousePosition.x < Screen.width / 2f) == (player_number == 1))
        {
            is_holding = true;
            pos1 = finger;
        }
        if (!is_holding)
            return;
        if (Input.GetMouseButton(0))
        {
            aiming_bow.RotateAimingBlog(pos1, finger);
            aiming_bow.PowerArrorTimer();
        }
        if (Input.GetMouseButtonUp(0))
        {
            is_holding = false;
            aiming_bow.LunchArrow();
        }
    }

    /// <summary>An arrow of the other player's (tagged "e_arrow" once it has left its bow) kills.</summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "e_arrow" && !aiming_bow.is_Dead)
            aiming_bow.KillPlayer();
    }

    public void PlayLaunchingArrowSound()
    {
        if (GlobalVariables.sound)
            AudioSource.PlayClipAtPoint(lunching_arrow_sound[Random.Range(0, lunching_arrow_sound.Length)], Vector3.zero);
    }

    public void DeactivateEnergyShield()
    {
        energy_shield.is_active = false;
    }
}
