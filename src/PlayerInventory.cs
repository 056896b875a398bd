using UnityEngine;

/// <summary>
/// The equipped bow and protective skill, read from PlayerPrefs when the scene starts.
/// </summary>
public class PlayerInventory : MonoBehaviour
{
    public static int current_protective_skill;
    public static int current_bow_id;

    void Awake()
    {
        current_protective_skill = PlayerPrefs.GetInt("current_protective_skill");
        current_bow_id = PlayerPrefs.GetInt("current_bow_id");
    }

    public void SaveWeapons()
    {
        PlayerPrefs.SetInt("current_protective_skill", current_protective_skill);
        PlayerPrefs.SetInt("current_bow_id", current_bow_id);
        PlayerPrefs.Save();
    }
}
