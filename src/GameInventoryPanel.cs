using UnityEngine;

/// <summary>
/// The in-game inventory: the player's money, kept as a split pair (the money is their sum), and
/// the weapons, both in PlayerPrefs.
/// </summary>
public class GameInventoryPanel : MonoBehaviour
{
    public static GameInventoryPanel instance { get; private set; }

    public int money_count;
    public int money_count_offset;
    public PlayerInventory player_weapons;

    void Awake()
    {
        instance = this;
        money_count = PlayerPrefs.GetInt("money_count");
        money_count_offset = PlayerPrefs.GetInt("money_count_offset");
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SaveInventory()
    {
        PlayerPrefs.SetInt("money_count", money_count);
        PlayerPrefs.SetInt("money_count_offset", money_count_offset);
        player_weapons.SaveWeapons();
    }
}
