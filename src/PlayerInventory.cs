using UnityEngine;

public class PlayerInventory : MonoBehaviour
{
    public static int current_protective_skill;
    public static int current_bow_id;

    public void SaveWeapons() { }
}
