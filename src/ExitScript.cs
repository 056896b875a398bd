/*
 * Turns Escape into a one-step-back scene change: Main goes to MainMenu, level0 and TwoPlayers go
 * to Main, and level1 goes back to level0; any other scene ignores the key.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitScript : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (SceneManager.GetActiveScene().name == "Main")
            {
                SELNONO_ScenesLoader.Instance.Load_Scene("MainMenu", true);
            }
            else if (SceneManager.GetActiveScene().name == "level0")
            {
                SELNONO_ScenesLoader.Instance.Load_Scene("Main", true);
            }
            else if (SceneManager.GetActiveScene().name == "level1")
            {
                SELNONO_ScenesLoader.Instance.Load_Scene("level0", true);
                // Raising the shared flag makes PauseGame's Reload, Exit and Exit2 return early
                // while this exit is under way.
                GlobalVariables.is_exit_or_reload = true;
                GameInventoryPanel.instance.player_weapons.SaveWeapons();
            }
            else if (SceneManager.GetActiveScene().name == "TwoPlayers")
            {
                SELNONO_ScenesLoader.Instance.Load_Scene("Main", true);
            }
        }
    }
}
