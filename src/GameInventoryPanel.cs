using UnityEngine;

public class GameInventoryPanel : MonoBehaviour
{
    public static GameInventoryPanel instance { get; private set; }

    public int money_count;
    public int money_count_offset;
    public PlayerInventory player_weapons;

    public void Hide() { }
    public void SaveInventory() { }
}
