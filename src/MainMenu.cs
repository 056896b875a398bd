/*
 * Exposes the last menu to wake as Instance and lets a button quit the application.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public static MainMenu Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void Exit()
    {
        Application.Quit();
    }
}
