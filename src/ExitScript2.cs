/*
 * Gives the menu a two-press Escape: the first press hides the other panels and shows the exit
 * panel, the second calls MainMenu.Instance.Exit.
 */
using UnityEngine;


public class ExitScript2 : MonoBehaviour
{
    public GameObject PlayPanel;
    public GameObject InfoPanel;
    public GameObject SettingsPanel;
    public GameObject ExitPanel;
    public GameObject StatisticPanel;

    /// <summary>
    /// False until the exit panel has been opened; only ResetExitBool clears it, so until then
    /// every further Escape exits.
    /// </summary>
    bool exit_bool;

    void Start()
    {
       
    }

    void Update()
    {
       if(Input.GetKeyDown(KeyCode.Escape))
        {
           
            if (! exit_bool)
            {
                PlayPanel.SetActive(false);
                InfoPanel.SetActive(false);
                SettingsPanel.SetActive(false);
                ExitPanel.SetActive(true);
                StatisticPanel.SetActive(false);
                exit_bool = true;
            }
            else
            {
                MainMenu.Instance.Exit();
            }
        }
    }
    public void ResetExitBool()
    {
        exit_bool = false;
    }
}
