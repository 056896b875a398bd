/*
 * Keeps one sound controller alive across scene loads. A later copy destroys itself in Awake, and
 * the first survives through DontDestroyOnLoad.
 */
using UnityEngine;

public class Game_Sound_Controller : MonoBehaviour
{
    public static Game_Sound_Controller Instance { get; private set; }
    private void Awake()
    {
        if (Instance != null) Destroy(gameObject);

        if (Instance == null) Instance = this;
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
