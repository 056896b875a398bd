using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent scene loader. A load asked with the loading screen shows its panel until the new
/// scene is in.
/// </summary>
public class SELNONO_ScenesLoader : MonoBehaviour
{
    public static SELNONO_ScenesLoader Instance { get; private set; }

    public GameObject loading_panel;

    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Load_Scene(string scene_name, bool show_loading_panel)
    {
        StartCoroutine(Loading(scene_name, show_loading_panel));
    }

    IEnumerator Loading(string scene_name, bool show_loading_panel)
    {
        loading_panel.SetActive(show_loading_panel);
        SceneManager.LoadScene(scene_name);
        // The scene is in on the next frame, and starts with time running.
        yield return null;
        Time.timeScale = 1;
        loading_panel.SetActive(false);
    }
}
