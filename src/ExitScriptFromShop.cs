/*
 * Leaves the shop on Escape or a Back call by hiding the shop panels, showing the main panel and
 * re-enabling the ExitScript so Escape navigates scenes again.
 */
using UnityEngine;

public class ExitScriptFromShop : MonoBehaviour
{
    public GameObject MainPanel;
    public GameObject ShopCoins;
    public GameObject CurrentPanel;
    public GameObject Weapons_slots_panel;
    public ExitScript exit_script;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }
    }
    public void Back()
    {
        exit_script.enabled =true;
        MainPanel.SetActive(true);
        ShopCoins.SetActive(false);
        Weapons_slots_panel.SetActive(false);
        CurrentPanel.SetActive(false);
    }
}
