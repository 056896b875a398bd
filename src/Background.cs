/*
 * Shows at most one of the level's backgrounds, chosen by the shared background_id, and applies
 * the stored choice as soon as the object wakes.
 */
using UnityEngine;

/// <summary>
/// The level's backgrounds: GlobalVariables.background_id picks one, 0 shows none.
/// </summary>
public class Background : MonoBehaviour
{
    public static Background instance { get; private set; }

    public GameObject[] backgrounds;

    void Awake()
    {
        instance = this;
        Show();
    }

    public void ChangeBackground()
    {
        // Cycles through backgrounds.Length + 1 values: with 3 backgrounds the id goes 1, 2, 3,
        // then 0, which shows none.
        GlobalVariables.background_id = (GlobalVariables.background_id + 1) % (backgrounds.Length + 1);
        Show();
    }

    void Show()
    {
        for (int i = 0; i < backgrounds.Length; i++)
            backgrounds[i].SetActive(i + 1 == GlobalVariables.background_id);
    }
}
